/*
 * Declares the menu page identifiers and the page cache they index. Each MenuPages value, cast to
 * int, is the slot in _pages that holds that page once SetPage has built it. None takes slot 0 and
 * is never filled.
 */
using DaltaNor.Licensing;
using Xamarin.Forms;

namespace DaltaNor.Views
{
    public partial class HomePage : MasterDetailPage
    {
        public enum MenuPages
        {
            None,
            BluetoothDevices,
            DeviceExplorer,
            DDLibrary,
            Settings,
            Document,
            Licensing,
            About,
            Method,
            ItemHelp,
            DocViewer,
            Eula,
            WebView,
            EulaSamsung,
            DDFileSelect,
            DDFileShow,
            ConfigList,
            ConfigDetail,
            BrowseFileSelect,
            Locate,
            DDLicense,
            GatewayNetwork,
            IPSetup,
            Purchase,
            CalCheckList,
            CalCheckDefine,
            CalCheck,
            CalCheckDetail,
            CalCheckView,
            USBDevices,
            ProgramUpdate,
            UserManagement,
            UserList,
            Calibrator,
            Group,
            GroupAdmin,
            SetupWizard,
            MenuDialog,
            MultiDrop,
            LiveList,
            Details,
            BlockStatus,
            Signature,
            CalCheckCalibrator,
            CalCheckCalibratorDetail,
            CalCheckCalibratorDetailEdit
        }

        /// <summary>
        /// Sized to the 46 enum members, from None at 0 to CalCheckCalibratorDetailEdit at 45;
        /// adding a member without enlarging the array makes SetPage index past the end.
        /// </summary>
        readonly Page[] _pages = new Page[46];
    }
}
