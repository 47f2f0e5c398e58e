using DaltaNor.FFcppEngine;

namespace DaltaNor.HartEngine
{
    /// <summary>
    /// The native HART DD engine. It sends "HARTSendBytes" (byte[]) and "HARTStatusMessage"
    /// ("N|body") through MessagingCenter with sender IHartEngine.
    /// </summary>
    public interface IHartEngine
    {
        void RegisterSendReceiveCallback(SendReceiveCallback callback);
        void ReceiveBytes(byte[] bytes);
    }

    /// <summary>
    /// HART engine commands, given to IMenuControl.Command.
    /// </summary>
    public enum Configure
    {
        Abort = 13,
        AbortDown = 15,
        Ignore = 14
    }
}
