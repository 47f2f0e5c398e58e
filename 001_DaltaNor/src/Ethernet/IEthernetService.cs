namespace DaltaNor.Ethernet
{
    /// <summary>
    /// The TCP link to a HART-IP gateway at the address and port in the settings.
    /// </summary>
    public interface IEthernetService
    {
        void Write(byte[] bytes);
    }
}
