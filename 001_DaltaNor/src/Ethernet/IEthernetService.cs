namespace DaltaNor.Ethernet
{
    /// <summary>
    /// The TCP link to a HART-IP gateway at the address and port in the settings. It sends
    /// "ETStateChange" (string) and "ETBytesReceived" (byte[], one HART PDU) with sender IEthernetService.
    /// </summary>
    public interface IEthernetService
    {
        void Write(byte[] bytes);
    }
}
