namespace DaltaNor.USB
{
    /// <summary>
    /// The platform's USB port with the modem behind it. It sends "USBStateChange" (string) and
    /// "USBBytesReceived" (byte[]) through MessagingCenter with sender IUSBService.
    /// </summary>
    public interface IUSBService
    {
        string TAG { get; }
        bool Connect();
        void Disconnect();
        void Write(byte[] bytes);
    }
}
