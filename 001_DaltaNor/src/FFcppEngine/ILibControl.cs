namespace DaltaNor.FFcppEngine
{
    /// <summary>
    /// The FF live list; every call answers 0 on success. Nodes found are reported as
    /// LiveListAdd, LiveListData and LiveListStatus messages.
    /// </summary>
    public interface ILibControl
    {
        int CreateLicense();
        int CreateCom();
        int CreateInterface();
        int CreateListener();
        int OpenPort(ushort slotTime, byte maxResponseDelay, byte minInterPduDelay, byte firstUnpolledNode, byte numConsecUnpolledNodes);
        int DoCommand(uint command);
        int SMIdentify(byte node);
        int DeviceIdentity(byte address);
        int AssignDevice(string newAddress, string newTag, byte oldAddress);
    }
}
