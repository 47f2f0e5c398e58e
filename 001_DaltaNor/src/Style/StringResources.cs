/*
 * Collects menu titles, button captions and storage paths as static readonly strings. Most are
 * copied from the TextResource resource class when StringResources is first initialized, so each
 * holds whatever text TextResource returned at that moment, and later culture changes do not
 * update them. A few values are literals and read the same in every language.
 */
using DaltaNor.TextResources;

namespace DaltaNor.Style
{
    public static class StringResources
    {
        /// <summary>
        /// Name is a fixed literal, not taken from the resources.
        /// </summary>
        public static readonly string Name = "DaltaNorFF";
        public static readonly string LiveList = TextResource.Menu_LiveListID;
        public static readonly string BlockList = TextResource.Menu_BlockListID;
        public static readonly string DeviceExplorer = TextResource.Menu_DeviceExplorerID;
        public static readonly string BTDevices = TextResource.Menu_BTDevicesID;
        public static readonly string Settings = TextResource.Menu_SettingsID;
        public static readonly string DocumentDevice = TextResource.Menu_DocumentDeviceID;
        public static readonly string DownloadDevice = TextResource.Menu_DownloadDeviceID;
        public static readonly string USBDevices = TextResource.Menu_USBDevicesID;
        public static readonly string ProgramUpdate = TextResource.Menu_ProgramUpdateID;
        public static readonly string Signature = TextResource.Menu_SignatureID;
        public static readonly string Calibrator = TextResource.Menu_CalibratorID;
        public static readonly string CalibratorDetails = TextResource.Menu_CalibratorDetailID;
        /// <summary>
        /// Directory paths are literals, not localized; this one starts and ends with a slash, so a
        /// file name can be appended directly.
        /// </summary>
        public static readonly string DocumentDeviceDirectory = "/ZenroTra/";
        public static readonly string Library = TextResource.Menu_LibraryID;
        public static readonly string Licensing = TextResource.Menu_LicensingID;
        public static readonly string About = TextResource.Menu_AboutID;
        public static readonly string EulaTitle = TextResource.EulaTitleID;
        public static readonly string EulaSamsungTitle = TextResource.EulaSamsungTitleID;
        public static readonly string Exit = TextResource.Menu_ExitID;
        public static readonly string Help = TextResource.Menu_HelpID;
        public static readonly string Method = TextResource.MethodID;
        public static readonly string Cancel = TextResource.CancelID;
        public static readonly string Commit = TextResource.CommitID;
        public static readonly string MethodOk = TextResource.MethodOkID;
        public static readonly string MethodAbort = TextResource.MethodAbortID;
        public static readonly string MethodHelp = TextResource.MethodHelpID;
        public static readonly string PickerCancel = TextResource.PickerCancelID;
        /// <summary>
        /// PickerCommit reads the PickerOkID resource, not CommitID, so it can differ from Commit.
        /// </summary>
        public static readonly string PickerCommit = TextResource.PickerOkID;
        public static readonly string Wireless = TextResource.WirelessID;
        public static readonly string FileSelect = TextResource.Menu_DDFileSelectID;
        public static readonly string ConfigList = TextResource.Menu_SavedConfigsID;
        public static readonly string ConfigDetail = TextResource.Menu_ConfigDetailID;
        public static readonly string BrowseFileSelect = TextResource.Menu_BrowseFileID;
        /// <summary>
        /// DeviceLocate is a literal English string, so it does not change with the language.
        /// </summary>
        public static readonly string DeviceLocate = "Device Locate";
        public static readonly string GatewayNetwork = TextResource.Menu_GatewayNetworkID;
        /// <summary>
        /// CalCheckList and CalCheck read the same Menu_CalCheckID key, so they always hold the
        /// same text.
        /// </summary>
        public static readonly string CalCheckList = TextResource.Menu_CalCheckID;
        public static readonly string CalCheckDefine = TextResource.Menu_CalCheckDefineID;
        public static readonly string CalCheck = TextResource.Menu_CalCheckID;
        public static readonly string CalCheckDetail = TextResource.Menu_CalCheckDetailID;
        public static readonly string CalCheckView = TextResource.Menu_CalCheckViewID;
        /// <summary>
        /// DDLibraryDirectory has no trailing slash while DDLibraryDirectoryRoot and
        /// DocumentDeviceDirectory have one, so joining a file name needs an added separator only
        /// for this path.
        /// </summary>
        public static readonly string DDLibraryDirectory = "/ZenroTra/FF/Library";
        public static readonly string DDLibraryDirectoryRoot = "/ZenroTra/FF/";
    }
}
