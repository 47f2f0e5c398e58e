/*
 * Names the bundled image files used for icons and indicators as static readonly strings. Only
 * file names are stored; each platform finds the files among its own image resources. Menu icons
 * come as two-element arrays with the red file at index 0, so a caller chooses the state by index.
 */
namespace DaltaNor.Style
{
    public static class ImageResources
    {
        public static readonly string ConnectedDevice = "connected_device.png"; 
        public static readonly string PairedDevice = "paired.png"; 
        public static readonly string UnpairedDevice = "unpaired.png";
        /// <summary>
        /// OnlineDevice reuses the unpaired image, so the two states look identical.
        /// </summary>
        public static readonly string OnlineDevice = "unpaired.png";

        /// <summary>
        /// Index 0 is the red file and index 1 the grey one, e.g. LiveListImage[0] is
        /// livelist_red.png.
        /// </summary>
        public static readonly string[] LiveListImage = new string[] { "livelist_red.png", "livelist_grey.png" };
        public static readonly string[] BlockListImage = new string[] { "blocklist_red.png", "blocklist_grey.png" };
        public static readonly string[] DeviceExplorerImage = new string[] { "explorer_red.png", "explorer_grey.png" };
        public static readonly string[] SettingsImage = new string[] { "settings_red.png", "settings_grey.png" };
        public static readonly string[] BTImage = new string[] { "bluetooth_red.png", "bluetooth_grey.png" };
        public static readonly string[] USBImage = new string[] { "usb_red.png", "usb_grey.png" };
        public static readonly string[] DocumentImage = new string[] { "document_red.png", "document_grey.png" };
        public static readonly string[] DDImage = new string[] { "library_red.png", "library_grey.png" };
        public static readonly string[] LicensingImage = new string[] { "licensing_red.png", "licensing_grey.png" };
        public static readonly string[] AboutImage = new string[] { "about_red.png", "about_grey.png" };
        /// <summary>
        /// Unlike the menu entries above, ExitImage is a single string with only a black variant,
        /// as is Details.
        /// </summary>
        public static readonly string ExitImage = "exit_black.png";
        /// <summary>
        /// DownloadImage keeps red at index 0, but its second entry has no grey suffix.
        /// </summary>
        public static readonly string[] DownloadImage = new string[] { "Download_128_red.png", "Download_128.png" };
        public static readonly string[] CalCheckImage = new string[] { "caliper_red.png", "caliper_grey.png" };
        public static readonly string Details = "details_black.png";


        /// <summary>
        /// HamburgerImage points at settings.png, a different file from the settings_red and
        /// settings_grey menu pair.
        /// </summary>
        public static readonly string HamburgerImage = "settings.png";
        public static readonly string BackImage = "back_white.png";
        public static readonly string BackImageBody = "back_black.png";

        public static readonly string StatusImage = "daltanor_device_status.png";
        /// <summary>
        /// Each of these sets holds three numbered files, so an index from 0 to 2 selects one; a
        /// counter taken modulo 3 steps through them in order.
        /// </summary>
        public static readonly string[] ActivityImage = new string[] { "connectivity_black1.png", "connectivity_black2.png", "connectivity_black3.png" };
        public static readonly string[] TCPIPActivityImage = new string[] { "communication1.png", "communication2.png", "communication3.png" };
        public static readonly string[] USBActivityImage = new string[] { "connectivity_usb1.png", "connectivity_usb2.png", "connectivity_usb3.png" };

        public static readonly string Folder = "folder.png";
        public static readonly string File = "file.png";
        public static readonly string Arrow = "Arrow.png";

        public static readonly string Device = "bitmapdevice.png";
		public static readonly string Adapter = "bitmapxm.png";
		public static readonly string Gateway = "bitmapgateway.png";
		public static readonly string Cloud = "cloud.png";
        public static readonly string Local = "local.png";
        public static readonly string LocalandCloud = "localandcloud.png";

        public static readonly string Delete = "delete.png";
        public static readonly string Upload = "upload.png";
        public static readonly string Download = "download.png";

        public static readonly string Badge = "iconBadge.png";
    }
}
