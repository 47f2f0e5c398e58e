namespace DaltaNor
{
    /// <summary>
    /// The code N of an engine status message "N|body", shared by the FF and HART engines and the app.
    /// </summary>
    public enum StatusTypes
    {
        Status, Generic, Name, NameDD, NameAddr, NameDevice, DeviceId, DeviceChange, DeviceSame,
        CommitDone, DeviceReadDone, CommErrorStartup, CommError, CommErrorMsg, KillMe, OnErrorComLayer,
        OnErrorMsg, ConfigStart, ConfigData, ConfigWriteData, ConfigEnd, ConfigWriteMsg, DDListStart,
        DDListData, DDLIistDone, DDFileData, CalStart, CalData, CalVarStart, CalVarData, CalVarRange,
        BlockName, BlockStatusStart, BlockStatusData, BlockStatusEnd, LiveListAdd, LiveListRemove,
        LiveListData, LiveListStatus, MobiLinkInit
    }
}
