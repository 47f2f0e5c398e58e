namespace DaltaNor.FFcppEngine
{
    /// <summary>
    /// Sends a frame to the modem and waits for its reply; result gets NO_RESPONSE or PARTIAL_PKT.
    /// </summary>
    public delegate byte[] SendReceiveCallback(byte[] bytes, int timeout, ref uint result);

    /// <summary>
    /// The native FF stack and DD engine. It reports through MessagingCenter with sender
    /// IFFcppEngine: "FFSendBytes" (byte[]), "FFcitStatusMessage" ("N|body", N a StatusTypes),
    /// "HARTUpdateValue", "HARTUpdateStruct", "HARTUpdateMenu" (uint) and "HARTMethodData" (IMethodData).
    /// </summary>
    public interface IFFcppEngine
    {
        void RegisterSendReceiveCallback(SendReceiveCallback callback);
        /// <summary>
        /// Opens the live-list side of the stack (mode 0).
        /// </summary>
        ILibControl Initialize(uint mode);
        /// <summary>
        /// 0 = the attached device's menus, 1 = library only, FFDLLClasses.MenuType.idTypeMenuPic.
        /// </summary>
        IMenuControl InitializeMenu(uint menuType);
        void KillDeviceObject();
        /// <summary>
        /// One string channel: no prefix = DD library folder, "*" language, "&amp;" com-layer error
        /// path, "$" user .ffo to add, "#" cal-check variable id, "@" .dc file to download.
        /// </summary>
        void SetStoragePath(string path);
    }
}
