/*
 * Records a device's configuration and a calibration check as text files, renders each as a PDF
 * report, and keeps the configuration in a local index, a cloud account, or both. A configuration
 * save calls ConfigStart, which opens three writers and writes the header, then any number of
 * ConfigData and ConfigWriteData calls for rows, then ConfigEnd, which closes the writers, calls
 * CreatePDF, stores or uploads the results and opens the viewer. A calibration check calls
 * CalStart to write its header, and CreateCalCheckPDF later reads a finished record back into a
 * report. Everything between these calls lives in static fields, so only one recording can be in
 * progress at a time and the calls must come in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Acr.IO;
using Acr.Settings;
using DaltaNor.DependencyObjects;
using DaltaNor.Enums;
using DaltaNor.Localize;
using DaltaNor.TextResources;
using DaltaNor.ViewModels;
using Xamarin.Forms;
using System.Text;
using Xfinium.Pdf;
using Xfinium.Pdf.Graphics;
using System.Globalization;
using System.Reflection;
using System.Linq;

namespace DaltaNor.Services
{
    /// <summary>
    /// Every field and method here is static, so the class is used without an instance, and its
    /// writers and captured values persist between calls until the next ConfigStart or CalStart
    /// replaces them.
    /// </summary>
    public class ConfigureService
    {

        /// <summary>
        /// Shape of the account reply that ConfigEnd gets from GetUserAsync. The reply is parsed
        /// only after it is seen to contain "license_id", and of its properties only FullRights is
        /// read in this class. Most values arrive as strings, so flags such as "enabled" or
        /// "is_admin" are not converted to bool here.
        /// </summary>
        public class UserData
        {
            [JsonProperty("license_id")]
            public string LicenseId { get; set; }

            [JsonProperty("protocol_id")]
            public string ProtocolId { get; set; }

            [JsonProperty("platform_id")]
            public string PlatformId { get; set; }

            [JsonProperty("creation_date")]
            public string CreationDate { get; set; }

            [JsonProperty("last_update")]
            public string LastUpdate { get; set; }

            [JsonProperty("company_name")]
            public string CompanyName { get; set; }

            [JsonProperty("customer_id")]
            public string CustomerId { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("updates")]
            public string Updates { get; set; }

            [JsonProperty("cloud")]
            public string Cloud { get; set; }

            [JsonProperty("cloud_expiration")]
            public string CloudExpiration { get; set; }

            [JsonProperty("identifier_for_vendor")]
            public string IdentifierForVendor { get; set; }

            [JsonProperty("purchase_id")]
            public string PurchaseId { get; set; }

            [JsonProperty("modem_sn")]
            public string ModemSN { get; set; }

            [JsonProperty("group_id")]
            public string GroupId { get; set; }

            [JsonProperty("enabled")]
            public string Enabled { get; set; }

            [JsonProperty("device_configs")]
            public string DeviceConfigs { get; set; }

            [JsonProperty("calchecks")]
            public string CalChecks { get; set; }

            [JsonProperty("trends_enabled")]
            public string TrendsEnabled { get; set; }

            /// <summary>
            /// The only bool in the reply. ConfigEnd copies it into isConnected, so a false or
            /// absent value (which leaves the default false) turns a cloud save into a local one.
            /// </summary>
            [JsonProperty("full_rights")]
            public bool FullRights { get; set; }

            [JsonProperty("is_admin")]
            public string IsAdmin { get; set; }

            [JsonProperty("configurations_available")]
            public string ConfigurationsAvailable { get; set; }

            [JsonProperty("trends_available")]
            public string TrendsAvailable { get; set; }

            [JsonProperty("calchecks_available")]
            public string CalchecksAvailable { get; set; }

            [JsonProperty("configurations_inuse")]
            public string ConfigurationsInuse { get; set; }

            [JsonProperty("trends_inuse")]
            public string TrendsInuse { get; set; }

            [JsonProperty("calchecks_inuse")]
            public string CalchecksInuse { get; set; }

            [JsonProperty("other_license_ids")]
            public List<object> OtherLicenseIds { get; set; }

            [JsonProperty("shared_from")]
            public List<object> SharedFrom { get; set; }

            [JsonProperty("shared_to")]
            public List<object> SharedTo { get; set; }

            [JsonProperty("join_request")]
            public List<string> JoinRequest { get; set; }

            [JsonProperty("group_request")]
            public List<object> GroupRequest { get; set; }
        }

        /// <summary>
        /// Reply from AddCloudFileAsync when a cloud record is created. ConfigEnd reads only
        /// ConfigId from it, and an empty ConfigId is treated as a failed record.
        /// </summary>
        public class AddNew
        {
            [JsonProperty("license_id")]
            public string LicenseId { get; set; }

            [JsonProperty("tag")]
            public string Tag { get; set; }

            [JsonProperty("model")]
            public string Model { get; set; }

            [JsonProperty("date")]
            public string Date { get; set; }

            /// <summary>
            /// The JSON key is "long_tag" while the property is DeviceID, so renaming either side
            /// changes what deserializes into it.
            /// </summary>
            [JsonProperty("long_tag")]
            public string DeviceID { get; set; }

            [JsonProperty("file_name")]
            public string FileName { get; set; }

            [JsonProperty("notes")]
            public string Notes { get; set; }

            [JsonProperty("config_id")]
            public string ConfigId { get; set; }
        }

        /// <summary>
        /// One entry of the local index ConfigurationDataFF.txt. Newtonsoft writes property names
        /// as they stand, so these lowercase names are the JSON keys, and ConfigEnd's duplicate
        /// search depends on the "filename" key, which holds the full path written at save time.
        /// </summary>
        public class ConfigDBData
        {
            public string tag { get; set; }
            public string model { get; set; }
            public string date { get; set; }
            public string deviceID { get; set; }
            public string filename { get; set; }
            public string notes { get; set; }
        }


        /// <summary>
        /// The three writers are opened by ConfigStart and closed by ConfigEnd. dbFileStream is
        /// public and is also assigned by CalStart for the calibration record, so a configuration
        /// recording and a calibration recording share it and cannot be open at once.
        /// </summary>
        private static StreamWriter dbFileStreamPdf;
        public static StreamWriter dbFileStream;
        private static StreamWriter dbFileStreamDC;
        /// <summary>
        /// Holds the directory last created or checked by ConfigStart, CalStart or ConfigEnd; each
        /// of them overwrites it before use.
        /// </summary>
        private static IDirectory _currentDir;
        /// <summary>
        /// Values captured when a recording starts and read later by ConfigEnd and the PDF
        /// builders. _fileName is the full path without extension and _shortFileName the stored
        /// setting without the storage root.
        /// </summary>
        private static string _tag;
        private static string _deviceID;
        private static string _fileName;
        private static string _shortFileName;
        private static string _notes;
        private static string _model;
        private static string _date;
        private static string _dd;
        private static string _blockName;
        /// <summary>
        /// Subfolder under the storage root for the local index and the viewer copy; ConfigEnd
        /// assigns it before use.
        /// </summary>
        private static string databasePath;

        /// <summary>
        /// V3.2.0
        /// </summary>
        public static void ConfigStart(string str, string dd)
        {
            // Both names stay empty when no "FileLocation" setting exists. The full name is the
            // external storage root followed by the stored relative location, and every output
            // file is that name with a suffix added directly, so a location ending in "pump"
            // yields files ending in "pumppdfinput.txt", "pump.txt" and "pump.dc".
            string strConfigFile = string.Empty;
            string shortConfigFile = string.Empty;

            IFileServices FileService = DependencyService.Get<IFileServices>();
            string path = FileService.ExternalStoragePath;

            if (Settings.Current.Contains("FileLocation"))
            {
                strConfigFile = path + Settings.Current.Get<string>("FileLocation");
                shortConfigFile = Settings.Current.Get<string>("FileLocation");
            }

            _fileName = strConfigFile;
            _shortFileName = shortConfigFile;


            string ConfigDirectory = Path.GetDirectoryName(strConfigFile);
            // The folder of the target name is created first, because the files opened below are
            // created inside it.
            _currentDir = FileSystem.Current.GetDirectory(ConfigDirectory);
            if (!_currentDir.Exists) _currentDir.Create();

            // Three files are opened side by side: "pdfinput.txt" feeds CreatePDF, ".txt" is the
            // readable record, and ".dc" holds the device data in '~' form. All three stay open
            // through the static writers until ConfigEnd disposes them. Create truncates an
            // overwritten file.
            dbFileStreamPdf = new StreamWriter(FileSystem.Current.AppData.CreateFile(strConfigFile + "pdfinput.txt").Create(), Encoding.UTF8);
            dbFileStream = new StreamWriter(FileSystem.Current.AppData.CreateFile(strConfigFile + ".txt").Create(), Encoding.UTF8);
            dbFileStreamDC = new StreamWriter(FileSystem.Current.AppData.CreateFile(strConfigFile + ".dc").Create(), Encoding.UTF8);
            // The same ten header lines go to the text record and to the PDF input, in this order:
            // title, file, tag, model, device ID, the dd value, date, time, technician and notes.
            // CreatePDF reads exactly this count before it expects the column line, so adding or
            // removing a header line here needs the same change there.
            dbFileStream.WriteLine(TextResource.ConfigHeader_TitleID);
            dbFileStreamPdf.WriteLine(TextResource.ConfigHeader_TitleID);
            str = string.Format(TextResource.ConfigHeader_FileID, strConfigFile);
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            // Tag and model come from App.FF and the device ID from DeviceExplorerViewModel at
            // this moment; later changes to those sources do not reach this record or the index
            // entry.
            _tag = App.FF.Tag;
            str = string.Format(TextResource.ConfigHeader_TagID, _tag);
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            _model = App.FF.DeviceName;
            str = string.Format(TextResource.ConfigHeader_ModelID, _model);
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            _deviceID = DeviceExplorerViewModel.Instance.DeviceID;
            str = string.Format(TextResource.ConfigHeader_DeviceIDID, _deviceID);
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            string TechName = string.Empty;
            string ConfigNotes = string.Empty;
            // Missing "Tech" or "Notes" settings leave empty strings, so their header lines still
            // print, with blank values.
            if (Settings.Current.Contains("Tech"))
                TechName = Settings.Current.Get<string>("Tech");
            if (Settings.Current.Contains("Notes"))
                ConfigNotes = Settings.Current.Get<string>("Notes");
            _notes = ConfigNotes;
            // The .dc file starts with three plain lines, the dd argument, device ID and tag,
            // before ConfigWriteData appends its '~'-joined rows. Like every write in this class
            // it is flushed at once, so the file on disk follows each call.
            dbFileStreamDC.WriteLine(dd);
            dbFileStreamDC.WriteLine(_deviceID);
            dbFileStreamDC.WriteLine(_tag);
            dbFileStreamDC.Flush();
            str = string.Format(TextResource.ConfigHeader_DDID, dd);
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            _dd = dd;
            DateTime dtNow = DateTime.Now;
            // The date is zero-padded year-month-day, so month 3 and day 5 give "-03-05" at the
            // end; _date keeps the same text for the index entry and the cloud record.
            str = string.Format(TextResource.ConfigHeader_DateID, $"{dtNow.Year:0000}-{dtNow.Month:00}-{dtNow.Day:00}");
            _date = string.Format($"{dtNow.Year:0000}-{dtNow.Month:00}-{dtNow.Day:00}");
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            string st;
            // The 12-hour clock is built by hand. 13:05 shows as "01:05:.. PM", noon as
            // "12:..:.. PM" and midnight as "12:..:.. AM".
            if (dtNow.Hour > 11 && dtNow.Hour < 24)
                st = string.Format($"{(dtNow.Hour + 11) % 12 + 1:00}:{dtNow.Minute:00}:{dtNow.Second:00} PM");
            else
                st = string.Format($"{(dtNow.Hour + 11) % 12 + 1:00}:{dtNow.Minute:00}:{dtNow.Second:00} AM");
            str = string.Format(TextResource.ConfigHeader_TimeID, st);
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            str = string.Format(TextResource.ConfigHeader_TechID, TechName);
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            str = string.Format(TextResource.ConfigHeader_NotesID, ConfigNotes);
            dbFileStream.WriteLine(str);
            dbFileStreamPdf.WriteLine(str);
            dbFileStream.Flush();
            dbFileStreamPdf.Flush();
        }

        /// <summary>
        /// V3.2.0
        /// </summary>
        public static void ConfigData(string str)
        {
            // The literal column line is swapped for the localized ConfigHeader_ColumnID before
            // anything is written, and that text then feeds both outputs. CreatePDF takes the line
            // after the ten header lines as its column line and splits it at ",L>", ",V>" and
            // ",U>", so the first ConfigData call of a recording is that column line and the
            // localized text has to keep those markers.
            if (str == "B>Block,L>Variable,V>Value,U>Units")
                str = TextResource.ConfigHeader_ColumnID;
            // The text record drops the markers and keeps the commas: "B>Pump,L>Range,V>20,U>mA"
            // becomes "Pump,Range,20,mA". The first Replace removes every "B>" in the line, while
            // the others only remove markers that follow a comma.
            string stra = str.Replace("B>","");
            string strb = stra.Replace(",L>", ",");
            string strc = strb.Replace(",V>", ",");
            string strd = strc.Replace(",U>", ",");
            dbFileStream.WriteLine(strd);
            dbFileStream.Flush();
            // The PDF input gets the line with its markers, which CreatePDF needs to split block,
            // variable, value and units.
            dbFileStreamPdf.WriteLine(str);
            dbFileStreamPdf.Flush();
        }

        public static void ConfigWriteData(string str)
        {
            // Row for the .dc file: the leading "I>" goes and the block, variable and value
            // markers become '~', so "I>3,B>Pump,L>Range,V>20" is written as "3~Pump~Range~20". A
            // ",U>" marker is not replaced and would stay in the line as it is.
            string stra = str.Replace("I>", "");
            string strb = stra.Replace(",B>", "~");
            string strc = strb.Replace(",L>", "~");
            string strd = strc.Replace(",V>", "~");
            dbFileStreamDC.WriteLine(strd);
            dbFileStreamDC.Flush();
        }

        /// <summary>
        /// ConfigEnd complete the files and save them
        /// 1-5-2018
        /// </summary>
        public static async void ConfigEnd(string str)
        {
            // Runs after the last row. Being async void, it returns to its caller at the first
            // await that does not finish at once, so the caller cannot wait for the upload or the
            // viewer, and the static fields read here must not be changed by a new ConfigStart
            // until this method is done.
            INativeServices native = DependencyService.Get<INativeServices>();

            // This final line goes only to the PDF input. CreatePDF keeps reading rows until a
            // line equal to "xxxxx", so that line has to have arrived in the input by this point.
            dbFileStreamPdf.WriteLine(str);
            dbFileStreamPdf.Flush();
            // All three writers are disposed and set to null before CreatePDF, which opens the PDF
            // input for reading and deletes it afterwards; a ConfigData or ConfigWriteData call
            // after this point would meet a null writer.
            dbFileStream.Dispose();
            dbFileStream = null;
            dbFileStreamPdf.Dispose();
            dbFileStreamPdf = null;
            dbFileStreamDC.Dispose();
            dbFileStreamDC = null;

            // CreatePDF finds its input through the "FileLocation" setting, not through the
            // fields, so the setting must still match the one used by ConfigStart.
            CreatePDF();

            IFileServices FileService = DependencyService.Get<IFileServices>();
            string path = FileService.ExternalStoragePath;

            // The name is rebuilt from settings instead of _fileName; both agree as long as
            // "FileLocation" has not changed since ConfigStart.
            string strConfigFile = string.Empty;

            if (Settings.Current.Contains("FileLocation"))
                strConfigFile = path + Settings.Current.Get<string>("FileLocation");
            string tempFileName = strConfigFile + ".pdf";

            // CopyLocal defaults to 1, meaning a local copy is kept, and Cloud to 0, meaning no
            // upload, when the settings are absent; any nonzero Cloud value turns uploading on.
            byte CopyLocal = 0;
            bool configError = false;

            if (Settings.Current.Contains("CopyLocal"))
                CopyLocal = Settings.Current.Get<byte>("CopyLocal");
            else
                CopyLocal = 1;

            // Network state is read once here; a later loss of connection shows up only as failing
            // replies from the cloud calls.
            bool isConnected = native.GetIsConnected();

            byte cloudserver;

            if (Settings.Current.Contains("Cloud"))
                cloudserver = Settings.Current.Get<byte>("Cloud");
            else
                cloudserver = 0;

            bool cloudsend;
            if (cloudserver == 0)
                cloudsend = false;
            else
                cloudsend = true;

            string LicenseID = string.Empty;
            string LicensePW = string.Empty;
            // Missing credentials are sent as empty strings; nothing here stops the login attempt
            // for them.
            if (Settings.Current.Contains("LicenseID"))
                LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password"))
                LicensePW = Settings.Current.Get<string>("Password");

            // With uploading on and a network present, the account is checked first. A reply
            // without "license_id" counts as a failed login: "0" gets a fixed message and any
            // other text is shown as it came.
            if (isConnected && cloudsend)
            {
                string strRes = await Task.Run(() => native.GetUserAsync(LicenseID, LicensePW));
                if (!strRes.Contains("license_id"))
                {
                    isConnected = false;
                    if (strRes != "0")
                        UserDialogs.Instance.Alert(strRes, TextResource.Configuration_ErrorTitleID, null);
                    else
                        UserDialogs.Instance.Alert("User Cloud Login Failed", TextResource.Configuration_ErrorTitleID, null);
                }
                else
                {
                    // Parsed only after the "license_id" check, so only a reply that passed it
                    // reaches JsonConvert here.
                    UserData UD = JsonConvert.DeserializeObject<UserData>(strRes);
                    // The login counts only with full rights. Without them isConnected is false,
                    // and the save falls back to local only.
                    isConnected = UD.FullRights;
                }
                // A failed login and a reply without full rights both end with this alert, and the
                // next block then adds its own alert and forces the local save.
                if(!isConnected)
                    UserDialogs.Instance.Alert("Subscription Error, only showing saved configurations for this user", TextResource.Configuration_ErrorTitleID, null);
            }

            // CopyLocal is forced to 1 so the files are written to the index and not deleted at
            // the end of this method.
            if (cloudsend && !isConnected)
            {
                UserDialogs.Instance.Alert("Cloud not available, local save only", TextResource.Configuration_ErrorTitleID, null);
                CopyLocal = 1;
            }
/* save local database */

            databasePath = "/ZenroTra/";

            // The local index is written when a local copy is wanted or uploading is off; in a
            // save with both a local copy and a successful login, the index and the upload both
            // run.
            if (CopyLocal != 0 || !cloudsend)
            {
                // The index folder is created on first use, as is the index file when OpenWrite is
                // called below.
                _currentDir = FileSystem.Current.GetDirectory(path + databasePath);
                if (!_currentDir.Exists) _currentDir.Create();

                IFile file = FileSystem.Current.GetFile(path + databasePath + "ConfigurationDataFF.txt");
                // The index holds one line a file: a save under a name it already holds replaces
                // that line.
                string[] lines = file.Exists ? File.ReadAllLines(path + databasePath + "ConfigurationDataFF.txt") : new string[0];
                // Each index line is parsed as ConfigDBData after its leading commas are stripped,
                // and entries are compared by file name only, so the same name saved under another
                // folder also matches. same is -1 when nothing matches or the index is new.
                int same = Array.FindIndex(lines, l => Path.GetFileName(JsonConvert.DeserializeObject<ConfigDBData>(l.TrimStart(',')).filename) == Path.GetFileName(_fileName));
                StreamWriter dbConfigFileStream = null;
                // An existing index is reopened with an encoding that writes no byte-order mark
                // and is positioned at its end for appending; a new one is created with
                // Encoding.UTF8, whose writer puts the mark at the start of the empty file.
                if (file.Exists)
                {
                    UTF8Encoding enc = new UTF8Encoding(false);
                    dbConfigFileStream = new StreamWriter(FileSystem.Current.AppData.GetFile(path + databasePath + "ConfigurationDataFF.txt").OpenWrite(), enc);

                    dbConfigFileStream.BaseStream.Seek(0, SeekOrigin.End);
                    enc = null;
                }
                else
                    dbConfigFileStream = new StreamWriter(FileSystem.Current.AppData.GetFile(path + databasePath + "ConfigurationDataFF.txt").OpenWrite(), Encoding.UTF8);

                // The entry records the values captured by ConfigStart, with filename holding the
                // full path and not the short name.
                ConfigDBData cDBD = new ConfigDBData
                {
                    tag = _tag,
                    model = _model,
                    date = _date,
                    deviceID = _deviceID,
                    filename = _fileName,
                    notes = _notes
                };
                string output = JsonConvert.SerializeObject(cDBD);
                // On a match the whole index is rewritten with the matching line replaced, keeping
                // the rule that only the first line lacks a leading comma. Example: with lines A
                // and ",B" and a save matching B, same is 1, lines become A and ",B2", the file is
                // cut to zero length and both lines are written again.
                if (same >= 0)
                {
                    lines[same] = (same > 0 ? "," : "") + output;
                    dbConfigFileStream.BaseStream.SetLength(0);
                    foreach (string line in lines)
                        dbConfigFileStream.WriteLine(line);
                }
                else
                {
                    // Appending puts a comma before the entry unless the file holds nothing beyond
                    // a possible 3-byte byte-order mark, so the first entry has no comma and every
                    // later one does, which the duplicate search above strips again.
                    if (dbConfigFileStream.BaseStream.Position > 4)
                        output = output.Insert(0, ",");
                    dbConfigFileStream.WriteLine(output);
                }
                dbConfigFileStream.Dispose();
                dbConfigFileStream = null;
                dbConfigFileStream = null;
                file = null;
                cDBD = null;
                output = null;
            }

            // Upload happens only after a login with full rights. The cloud record is created
            // first, and its ConfigId is then used for the three file uploads.
            if (cloudsend && isConnected)
            {

                // The name sent to the cloud is the stored FileLocation after its last '/', as the
                // configuration list shows local records, so the two copies merge there.
                string NameOnly = _shortFileName.Substring(_shortFileName.LastIndexOf('/') + 1);
                string ConfigID = string.Empty;
                string ConfigHttp = string.Empty;

                // Runs through Task.Run. The reply is either "0", text that is shown as an error,
                // or JSON containing "license_id" that parses as AddNew; NameOnly is sent instead
                // of the full path.
                ConfigHttp = await Task.Run(() => native.AddCloudFileAsync(LicenseID, LicensePW, _tag, _model, _deviceID, NameOnly, _notes, _date, " ", " ", (byte)CloudFileType.configRecord));

                // Each failure hides the loading indicator, shows an alert and sets configError,
                // which later keeps the local files from being deleted and sends the viewer to the
                // original PDF. A reply of "0" also fails the next check, so it sets configError
                // through both.
                if (ConfigHttp == "0")
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Error logging in to Cloud", TextResource.ConfigListPage_ConfigErrorID, null);
                    configError = true;
                }
                if (!ConfigHttp.Contains("license_id"))
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert(ConfigHttp, TextResource.ConfigListPage_ConfigErrorID, null);
                    configError = true;
                }
                if (!configError)
                {
                    AddNew AN = JsonConvert.DeserializeObject<AddNew>(ConfigHttp);

                    ConfigID = AN.ConfigId;
                    // An empty ConfigId stops the uploads with an alert but leaves configError
                    // false.
                    if (ConfigID == "")
                    {
                        UserDialogs.Instance.Alert(TextResource.Configuration_RecordErrorID, TextResource.Configuration_ErrorTitleID, null);
                    }
                    else
                    {
                        // Uploads go in the order .txt, .pdf, .dc, each only after the previous
                        // one succeeded. A failed upload shows its own alert and skips the rest,
                        // and configError keeps whatever value the record step left.
                        bool sent = await Task.Run(() => native.SendCloudFileAsync(LicenseID, LicensePW, _fileName + ".txt", ConfigID, (byte)CloudFileType.configRecord));
                        if (!sent)
                        {
                            UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFileTxtID, TextResource.Configuration_ErrorTitleID, null);
                        }
                        else
                        {
                            sent = await Task.Run(() => native.SendCloudFileAsync(LicenseID, LicensePW, _fileName + ".pdf", ConfigID, (byte)CloudFileType.configRecord));
                            if (!sent)
                            {
                                UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFilePdfID, TextResource.Configuration_ErrorTitleID, null);
                            }
                            else
                            {
                                sent = await Task.Run(() => native.SendCloudFileAsync(LicenseID, LicensePW, _fileName + ".dc", ConfigID, (byte)CloudFileType.configRecord));
                                if (!sent)
                                {
                                    UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFileDcID, TextResource.Configuration_ErrorTitleID, null);
                                }
                            }
                        }
                    }
                }

            }

            // The loading indicator is hidden on every path here, since the earlier hides ran only
            // on errors.
            UserDialogs.Instance.HideLoading();

            // After a cloud-only save without errors, DeleteIfExists clears the DeviceConfig.pdf
            // left by an earlier save so CopyTo can write the new copy under that fixed name in
            // the index folder.
            if (cloudsend && isConnected && CopyLocal == 0 && !configError)
            {
                IFile dcf = FileSystem.Current.Public.GetFile(tempFileName);
                string strconfig = path + databasePath + "DeviceConfig.pdf";
                IFile config = FileSystem.Current.Public.GetFile(strconfig);
                config.DeleteIfExists();
                dcf.CopyTo(strconfig);
                // The viewer is started on the main thread, so it may run after this method has
                // moved on to the completion alert and the deletions.
                Device.BeginInvokeOnMainThread(() => native.LaunchPDFViewer(strconfig));
                dcf = null;
                config = null;
            }
            else
                Device.BeginInvokeOnMainThread(() => native.LaunchPDFViewer(tempFileName));

            // The completion alert is shown on every path, including saves whose uploads reported
            // errors.
            UserDialogs.Instance.Alert(TextResource.Configuration_SaveCompID, TextResource.Menu_DocumentDeviceID, null);

            // Deletion happens after the viewer is queued on the main thread. The viewer is opened
            // on the copy made above, not on the files removed here. Only a cloud save leaves no
            // local copy.
            if (cloudsend && CopyLocal == 0 && !configError)
            {
                IFile file = FileSystem.Current.Public.GetFile(_fileName + ".txt");
                if (file.Exists)
                    file.Delete();
                file = FileSystem.Current.Public.GetFile(_fileName + ".pdf");
                if (file.Exists)
                    file.Delete();
                file = FileSystem.Current.Public.GetFile(_fileName + ".dc");
                if (file.Exists)
                    file.Delete();
                file = null;
            }

        }

        /// <summary>
        /// V3.2.0
        /// </summary>
        public static void ConfigBlock(string str)
        {
            _blockName = str;
        }

        /// <summary>
        /// V3.0.0
        /// </summary>
        public static void ConfigError()
        {
            // Error path for a failed save: hides the loading indicator and reports the failure.
            // It closes no writers and touches no files, so writers opened by ConfigStart stay
            // open.
            UserDialogs.Instance.HideLoading();
            UserDialogs.Instance.Alert("Error saving device configuration",TextResource.Menu_DocumentDeviceID, null);
        }

        public static void CreatePDF()
        {
            // Builds "<name>.pdf" from "<name>pdfinput.txt" and then deletes the input. It expects
            // the input layout written by ConfigStart, ConfigData and ConfigEnd: a title line,
            // nine more header lines, a column line with markers, marker rows, and a final "xxxxx"
            // line. Empty Header or Footer settings print as blank strings.
            string strHeader = string.Empty;
            string strFooter = string.Empty;
            string strConfigFile = string.Empty;

            if (Settings.Current.Contains("Header"))
                strHeader = Settings.Current.Get<string>("Header");
            if (Settings.Current.Contains("Footer"))
                strFooter = Settings.Current.Get<string>("Footer");


            IFileServices FileService = DependencyService.Get<IFileServices>();
            string path = FileService.ExternalStoragePath;

            if (Settings.Current.Contains("FileLocation"))
                strConfigFile = path + Settings.Current.Get<string>("FileLocation");

            byte language = 0;
            if (Settings.Current.Contains("DDLanguage"))
                language = Settings.Current.Get<byte>("DDLanguage");

            // LineHeight is the running top coordinate of the next text row and grows by 13 per
            // row. RowNumber counts rows used on the page and starts at 13 on the first page,
            // where the header block already takes that space.
            double LineHeight = 13.0;
            int RowNumber = 13;
            int PageNumber = 1;
            double yPos = 50.0;
            string strLine;
            // The reader stays open through the whole layout and is disposed only after the PDF is
            // saved.
            StreamReader myInputStream = new StreamReader(FileSystem.Current.AppData.GetFile(strConfigFile + "pdfinput.txt").OpenRead());

            PdfFixedDocument pdfFixedDocument = new PdfFixedDocument();
            PdfPage pdfPage = pdfFixedDocument.Pages.Add();
            PdfStandardFont pdfFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 12);
            PdfStandardFont pdfFontBold = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 12);
            PdfStandardFont pdfFontOblique = new PdfStandardFont(PdfStandardFontFace.HelveticaOblique, 12);
            PdfStandardFont pdfFontCoE = new PdfStandardFont(PdfStandardFontFace.Courier, 12);
            PdfStandardFont pdfFontCoEBold = new PdfStandardFont(PdfStandardFontFace.CourierBold, 12);
            PdfStandardFont pdfFontCoEOblique = new PdfStandardFont(PdfStandardFontFace.CourierOblique, 12);
            PdfFont pdf;
            // The body font follows the DDLanguage setting: 5 picks Courier, 8 and 9 load embedded
            // TrueType fonts, and every other value picks Helvetica. For value 0 the culture
            // switch below may replace this choice.
            switch(language)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 6:
                case 7:
                    pdf = pdfFont;
                    break;
                case 5:
                    pdf = pdfFontCoE;
                    break;
                case 8:
                {
                    // Unicode TrueType fonts are built from streams found by
                    // GetEmbeddedResourceStream, which throws when the file name matches no
                    // resource or more than one.
                    Stream fStream = GetEmbeddedResourceStream("Roboto-Light.ttf");
                    PdfUnicodeTrueTypeFont pdfTTFontRu = new PdfUnicodeTrueTypeFont(fStream, 12, true);
                    pdf = pdfTTFontRu;
                    break;
                }
                case 9:
                {
                    Stream fStream = GetEmbeddedResourceStream("NotoSansCJKtc-Regular.ttf");
                    PdfUnicodeTrueTypeFont pdfTTFontZh = new PdfUnicodeTrueTypeFont(fStream, 12, true);
                    pdf = pdfTTFontZh;
                    break;
                }
                default:
                    pdf = pdfFont;
                    break;
            }
            // A brush with its defaults; the font is set on pdfStyle before each group of draws.
            PdfStringAppearanceOptions pdfStyle = new PdfStringAppearanceOptions()
            {
                Brush = new PdfBrush()
            };

            // Text is top-aligned, so Y is the top edge of each row. X=305 is the centre point
            // while alignment is Center and becomes a left edge once alignment switches to Left.
            PdfStringLayoutOptions AlignOptions = new PdfStringLayoutOptions()
            {
                VerticalAlign = PdfStringVerticalAlign.Top,
                HorizontalAlign = PdfStringHorizontalAlign.Center,
                X = 305,
                Y = LineHeight
            };

            CultureInfo ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            PdfFont pdfLang;
            PdfFont pdfLangBold;
            PdfFont pdfLangOblique;
            // The UI culture chooses the fonts for headings, column titles, block headings and
            // footer. Japanese uses the Courier family, Russian and Chinese use one embedded font
            // for all three styles, and other cultures use Helvetica. Only when DDLanguage is 0
            // does this also replace the body font.
            switch (ci.TwoLetterISOLanguageName)
            {
                case "ja":
                {
                    pdfLang = pdfFontCoE;
                    pdfLangBold = pdfFontCoEBold;
                    pdfLangOblique = pdfFontCoEOblique;
                    if (language == 0)
                        pdf = pdfFontCoE;
                    break;
                }
                case "ru":
                {
                    Stream fStream = GetEmbeddedResourceStream("Roboto-Light.ttf");
                    PdfUnicodeTrueTypeFont pdfTTFont = new PdfUnicodeTrueTypeFont(fStream, 12, true);
                    pdfLang = pdfTTFont;
                    pdfLangBold = pdfTTFont;
                    pdfLangOblique = pdfTTFont;
                    if (language == 0)
                        pdf = pdfTTFont;
                    break;
                }
                case "zh":
                {
                    Stream fStream = GetEmbeddedResourceStream("NotoSansCJKtc-Regular.ttf");
                    PdfUnicodeTrueTypeFont pdfTTFontZh = new PdfUnicodeTrueTypeFont(fStream, 12, true);
                    pdfLang = pdfTTFontZh;
                    pdfLangBold = pdfTTFontZh;
                    pdfLangOblique = pdfTTFontZh;
                    if (language == 0)
                        pdf = pdfTTFontZh;
                    break;
                }
                default:
                {
                    pdfLang = pdfFont;
                    pdfLangBold = pdfFontBold;
                    pdfLangOblique = pdfFontOblique;
                    break;
                }
            }

            // Page header: the Header setting centred in bold at Y=13, then the first input line,
            // the title, centred at Y=38, then a rule at Y=65 from X=25 to X=590.
            pdfStyle.Font = pdfLangBold;

            pdfPage.Graphics.DrawString(strHeader, pdfStyle, AlignOptions);

            pdfStyle.Font = pdfLang;

            AlignOptions.HorizontalAlign = PdfStringHorizontalAlign.Center;
            AlignOptions.Y = LineHeight + 25;
            // str keeps the title so that each new page can repeat it at a page break.
            string str = myInputStream.ReadLine();

            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);

            AlignOptions.HorizontalAlign = PdfStringHorizontalAlign.Left;

            PdfPen pen = new PdfPen(PdfRgbColor.Black, 0.5);

            pdfPage.Graphics.DrawLine(pen, 25, 65, 590, 65);

            // The nine remaining header lines follow at the left margin from Y=78, each 13 below
            // the last, ending at Y=182.
            AlignOptions.X = 25;
            LineHeight += 65;
            AlignOptions.Y = LineHeight;

            strLine = myInputStream.ReadLine();

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            // One empty row is left before the column line, which lands at Y=208.
            LineHeight += 13;

            pdfStyle.Font = pdfLangBold;

            // The column line is split at its markers, and the text before ",L>" is dropped. For
            // "B>Block,L>Variable,V>Value,U>Units" this gives stBlock "Variable", stValue "Value"
            // and stUnits "Units", drawn bold at X 25, 250 and 470. These three values are kept to
            // repeat on each new page.
            strLine = myInputStream.ReadLine();

            int blkpos = strLine.IndexOf(",L>") + 3;
            int varpos = strLine.IndexOf(",V>");
            string stBlock = strLine.Substring(blkpos,varpos - blkpos);
            string st = strLine.Substring(varpos + 1);
            int valpos = st.IndexOf(",U>");
            string stValue = st.Substring(2, valpos-2);
            string stUnits = st.Substring(valpos+3);

            LineHeight += 13;
            AlignOptions.X = 25;
            AlignOptions.Y = LineHeight;
            pdfPage.Graphics.DrawString(stBlock, pdfStyle, AlignOptions);

            AlignOptions.X = 250;
            pdfPage.Graphics.DrawString(stValue, pdfStyle, AlignOptions);

            AlignOptions.X = 470;
            pdfPage.Graphics.DrawString(stUnits, pdfStyle, AlignOptions);

            // Short underlines go under the three column titles; their widths are fixed and do not
            // follow the length of the title text.
            LineHeight += 13;
            pdfPage.Graphics.DrawLine(pen,25,LineHeight,73,LineHeight);
            pdfPage.Graphics.DrawLine(pen, 250, LineHeight, 284, LineHeight);
            pdfPage.Graphics.DrawLine(pen, 470, LineHeight, 500, LineHeight);

            pdfStyle.Font = pdf;
            // Stepping back 10 puts the first data row 3 points below the underline: the underline
            // is at 221, LineHeight becomes 211, and the next row is drawn at 224.
            LineHeight -= 10;

            string strBlock = string.Empty;
            string strOldBlock = string.Empty;
            // strPending holds a line to process again on the next pass instead of reading a new
            // one.
            string strPending = null;
            while (true)
            {
                strLine = strPending ?? myInputStream.ReadLine();
                strPending = null;
                // The input must end with "xxxxx"; if it ran out first, ReadLine would return null
                // and the IndexOf call below would throw.
                if (strLine == "xxxxx")
                {
                    // The last page's footer goes two rows below the last row, as on a page break.
                    LineHeight += 26;
                    AlignOptions.Y = LineHeight;
                    AlignOptions.X = 25;
                    pdfStyle.Font = pdfLangOblique;
                    pdfPage.Graphics.DrawString(strFooter, pdfStyle, AlignOptions);
                    AlignOptions.X = 470;
                    pdfPage.Graphics.DrawString(String.Format(TextResource.Configure_PageID,PageNumber), pdfStyle, AlignOptions);
                    break;                      //End of file marker
                }
                // strBlock is the text between the leading "B>" and ",L>". With "B>Pump01,L>..."
                // the marker is at index 8, so blkpos is 11, valpos 6, and Substring(2, 6) gives
                // "Pump01".
                blkpos = strLine.IndexOf(",L>") + 3;
                valpos = blkpos - 5;
                strBlock = strLine.Substring(2,valpos);
                // Rows are grouped by block. A change of block name prints a bold "Block:" heading
                // row, and the same line is then taken again for its variable.
                if (strBlock == strOldBlock)
                {
                    // Row fields: variable between ",L>" and ",V>", value between "V>" and ",U>",
                    // units after ",U>". For "B>Pump01,L>Range,V>20,U>mA" this gives "Range", "20"
                    // and "mA".
                    varpos = strLine.IndexOf(",V>");
                    string strVariable = strLine.Substring(blkpos, varpos - blkpos);
                    st = strLine.Substring(varpos + 1);
                    valpos = st.IndexOf(",U>");
                    string strValue = st.Substring(2, valpos - 2);
                    string strUnits = st.Substring(valpos + 3);

                    LineHeight += 13;
                    AlignOptions.Y = LineHeight;
                    AlignOptions.X = 25;
                    // Variables over 36 characters continue on further rows indented to X=30, at
                    // most three rows in all; a 50-character name prints as 36 then 14. Each extra
                    // row advances LineHeight and RowNumber.
                    if (strVariable.Length > 36)
                    {
                        string stra = strVariable.Substring(0, 36);
                        pdfPage.Graphics.DrawString(stra, pdfStyle, AlignOptions);
                        LineHeight += 13;
                        RowNumber++;
                        AlignOptions.Y = LineHeight;
                        AlignOptions.X = 30;
                        stra = strVariable.Substring(36);
                        if (stra.Length > 36)
                        {
                            string strb = stra.Substring(0, 36);
                            pdfPage.Graphics.DrawString(strb, pdfStyle, AlignOptions);
                            LineHeight += 13;
                            RowNumber++;
                            AlignOptions.Y = LineHeight;
                            AlignOptions.X = 30;
                            strb = stra.Substring(36);
                            pdfPage.Graphics.DrawString(strb, pdfStyle, AlignOptions);
                        }
                        else
                        {
                            pdfPage.Graphics.DrawString(stra, pdfStyle, AlignOptions);
                        }
                    }
                    else
                        pdfPage.Graphics.DrawString(strVariable, pdfStyle, AlignOptions);
                    AlignOptions.X = 250;
                    // Values over 48 characters wrap at X=255 in the same way; a 100-character
                    // value prints as 48, 48 and 4. The value starts on the row where the variable
                    // ended, not on the variable's first row.
                    if (strValue.Length > 48)
                    {
                        string stra = strValue.Substring(0, 48);
                        pdfPage.Graphics.DrawString(stra, pdfStyle, AlignOptions);
                        LineHeight += 13;
                        RowNumber++;
                        AlignOptions.Y = LineHeight;
                        AlignOptions.X = 255;
                        stra = strValue.Substring(48);
                        if (stra.Length > 48)
                        {
                            string strb = stra.Substring(0, 48);
                            pdfPage.Graphics.DrawString(strb, pdfStyle, AlignOptions);
                            LineHeight += 13;
                            RowNumber++;
                            AlignOptions.Y = LineHeight;
                            AlignOptions.X = 255;
                            strb = stra.Substring(48);
                             if(strb.Length > 48)
                            {
                                stra = strb.Substring(0, 48);
                                pdfPage.Graphics.DrawString(stra, pdfStyle, AlignOptions);
                                LineHeight += 13;
                                RowNumber++;
                                AlignOptions.Y = LineHeight;
                                AlignOptions.X = 255;
                                pdfPage.Graphics.DrawString(stra, pdfStyle, AlignOptions);
                            }
                            else
                            {
                                pdfPage.Graphics.DrawString(strb, pdfStyle, AlignOptions);
                            }
                        }
                        else
                        {
                            pdfPage.Graphics.DrawString(stra, pdfStyle, AlignOptions);
                        }
                    }
                    else
                        pdfPage.Graphics.DrawString(strValue, pdfStyle, AlignOptions);
                    // Units are drawn on the row where the value ended.
                    AlignOptions.X = 470;
                    pdfPage.Graphics.DrawString(strUnits, pdfStyle, AlignOptions);
                }
                else
                {
                    strOldBlock = strBlock;
                    LineHeight += 13;
                    AlignOptions.Y = LineHeight;
                    AlignOptions.X = 25;
                    pdfStyle.Font = pdfLangBold;
                    pdfPage.Graphics.DrawString("Block: " + strBlock, pdfStyle, AlignOptions);
                    pdfStyle.Font = pdf;
                    // The heading's line is kept so the next pass draws it as a row under the new
                    // heading; if a page break falls between them, the heading stays on the old
                    // page and the row opens the new one.
                    strPending = strLine;
                }
                // Every pass counts one row, including a block heading, on top of any wrapped rows
                // counted above.
                RowNumber++;
                // At 53 rows the page closes: footer and page number go two rows below the last
                // row, and the page is compressed before a new one is added. Page 1 holds 40
                // counted rows (13 up to 52); later pages restart at 2 and hold 51.
                if (RowNumber >= 53)
                {
                    RowNumber = 2;
                    LineHeight += 13;
                    LineHeight += 13;
                    yPos = LineHeight;
                    AlignOptions.Y = LineHeight;
                    AlignOptions.X = 25;
                    pdfStyle.Font = pdfLangOblique;
                    pdfPage.Graphics.DrawString(strFooter, pdfStyle, AlignOptions);
                    AlignOptions.X = 470;
                    pdfPage.Graphics.DrawString(String.Format(TextResource.Configure_PageID, PageNumber), pdfStyle, AlignOptions);
                    PageNumber++;
                    pdfPage.Graphics.CompressAndClose();
                    // The new page repeats the header, title, rule, column titles and underlines,
                    // with the column titles at Y=78 and their underlines at Y=91.
                    pdfPage = pdfFixedDocument.Pages.Add();
                    LineHeight = 13;
                    AlignOptions.HorizontalAlign = PdfStringHorizontalAlign.Center;
                    AlignOptions.X = 305;
                    AlignOptions.Y = LineHeight;

                    pdfStyle.Font = pdfLangBold;

                    pdfPage.Graphics.DrawString(strHeader, pdfStyle, AlignOptions);

                    pdfStyle.Font = pdfLang;

                    AlignOptions.Y = LineHeight + 25;

                    pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);

                    pdfPage.Graphics.DrawLine(pen, 25, 65, 590, 65);

                    AlignOptions.HorizontalAlign = PdfStringHorizontalAlign.Left;

                    pdfStyle.Font = pdfLangBold;

                    LineHeight += 65;
                    AlignOptions.X = 25;
                    AlignOptions.Y = LineHeight;

                    pdfPage.Graphics.DrawString(stBlock, pdfStyle, AlignOptions);
                    AlignOptions.X = 250;
                    pdfPage.Graphics.DrawString(stValue, pdfStyle, AlignOptions);
                    AlignOptions.X = 470;
                    pdfPage.Graphics.DrawString(stUnits, pdfStyle, AlignOptions);

                    LineHeight += 13;
                    pdfPage.Graphics.DrawLine(pen, 25, LineHeight, 73, LineHeight);
                    pdfPage.Graphics.DrawLine(pen, 250, LineHeight, 284, LineHeight);
                    pdfPage.Graphics.DrawLine(pen, 470, LineHeight, 500, LineHeight);


                    // LineHeight is reset to 83 so that the next row lands at Y=96, just below the
                    // underline.
                    LineHeight = 70;
                    LineHeight += 13;

                    pdfStyle.Font = pdf;

                }
            }
            // Only the last page is closed here; earlier pages were closed at their breaks.
            pdfPage.Graphics.CompressAndClose();
            // Any earlier PDF of this name is deleted before the new one is created and saved.
            IFile PDFFile = FileSystem.Current.Public.GetFile(strConfigFile + ".pdf");
            if (PDFFile.Exists)
                PDFFile.Delete();

            Stream stream = PDFFile.Create();
            pdfFixedDocument.Save(stream);
            stream.Flush();
            stream.Dispose();
            myInputStream.Dispose();

            // The input is deleted only after a successful save, so an exception before this point
            // leaves "<name>pdfinput.txt" in place.
            PDFFile = FileSystem.Current.Public.GetFile(strConfigFile + "pdfinput.txt");
            if (PDFFile.Exists)
                PDFFile.Delete();
        }

        /// <summary>
        /// Opens the embedded resource whose name ends with the given file name.
        /// </summary>
        /// <param name="resourceFileName">The file name of the embedded resource.</param>
        /// <returns>The resource stream.</returns>
        static Stream GetEmbeddedResourceStream(string resourceFileName)
        {
            Assembly assembly = typeof(ConfigureService).GetTypeInfo().Assembly;
            var resources = assembly.GetManifestResourceNames();
            // Resource names are matched by their ending, ignoring case under the current culture;
            // Single throws unless exactly one name matches, so two resources ending with the same
            // file name would make this fail.
            var res = resources.Where(x => x.EndsWith(resourceFileName, StringComparison.CurrentCultureIgnoreCase)).ToArray();
            return assembly.GetManifestResourceStream(res.Single());
       }

        /// <summary>  
        /// 4-2018
        /// Initialize the Calibration check file
        /// </summary>  
        public static void CalStart(string str, string dd)
        {
            // Starts a calibration-check record. The header goes to "<name>temp.txt" through the
            // shared dbFileStream, which stays open for the caller's later writes. The name comes
            // from "CalFileLocation" instead of "FileLocation" and replaces _fileName and
            // _shortFileName.
            string strConfigFile = string.Empty;
            string shortConfigFile = string.Empty;

            IFileServices FileService = DependencyService.Get<IFileServices>();
            string path = FileService.ExternalStoragePath;

            if (Settings.Current.Contains("CalFileLocation"))
            {
                strConfigFile = path + Settings.Current.Get<string>("CalFileLocation");
                shortConfigFile = Settings.Current.Get<string>("CalFileLocation");
            }

            _fileName = strConfigFile;
            _shortFileName = shortConfigFile;

            string ConfigDirectory = Path.GetDirectoryName(strConfigFile);
            _currentDir = FileSystem.Current.GetDirectory(ConfigDirectory);
            if (!_currentDir.Exists) _currentDir.Create();

            dbFileStream = new StreamWriter(FileSystem.Current.AppData.CreateFile(strConfigFile + "temp.txt").OpenWrite(), Encoding.UTF8);
            // The caller's str becomes the first line; CreateCalCheckPDF skips that line and
            // prints its own fixed title.
            dbFileStream.WriteLine(str);
            str = string.Format(TextResource.ConfigHeader_FileID, strConfigFile);
            dbFileStream.WriteLine(str);
            _tag = App.FF.Tag;
            str = string.Format(TextResource.ConfigHeader_TagID, _tag);
            dbFileStream.WriteLine(str);
            _model = App.FF.DeviceName;
            str = string.Format(TextResource.ConfigHeader_ModelID, _model);
            dbFileStream.WriteLine(str);
            _deviceID = DeviceExplorerViewModel.Instance.DeviceID;
            str = string.Format(TextResource.ConfigHeader_DeviceIDID, _deviceID);
            dbFileStream.WriteLine(str);
            // The header order here, first line, file, tag, model, device ID, the dd value, date,
            // time, technician, notes, then PV, URV, LRV, point count and calibrator, is the order
            // CreateCalCheckPDF reads back, where the date is the sixth line after the first.
            str = string.Format(TextResource.ConfigHeader_DDID, dd);
            dbFileStream.WriteLine(str);
            string TechName = Settings.Current.Get<string>("Tech");
            string ConfigNotes = Settings.Current.Get<string>("Notes");
            string PvName = Settings.Current.Get<string>("PV");
            string Units = Settings.Current.Get<string>("Units");
            string CalURV = Settings.Current.Get<string>("CalURV");
            string CalLRV = Settings.Current.Get<string>("CalLRV");
            string NumPoints = Settings.Current.Get<string>("NumPoints");
            string Calibrator = Settings.Current.Get<string>("CurrentCalibrator");
            _notes = ConfigNotes;
            DateTime dtNow = DateTime.Now;
            string s;
            s = string.Format($"{dtNow.Year:0000}-{dtNow.Month:00}-{dtNow.Day:00}");
            str = string.Format(TextResource.ConfigHeader_DateID, s);
            _date = string.Format($"{dtNow.Year:0000}-{dtNow.Month:00}-{dtNow.Day:00}");
            dbFileStream.WriteLine(str);
            // The invariant "hh:mm:ss tt" pattern gives the same 12-hour form that ConfigStart
            // builds by hand, so 13:05:09 becomes "01:05:09 PM".
            string st = dtNow.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture);
            str = string.Format(TextResource.ConfigHeader_TimeID, st);
            dbFileStream.WriteLine(str);
            str = string.Format(TextResource.ConfigHeader_TechID, TechName);
            dbFileStream.WriteLine(str);
            str = string.Format(TextResource.ConfigHeader_NotesID, ConfigNotes);
            dbFileStream.WriteLine(str);
            str = "PV: " + PvName;
            dbFileStream.WriteLine(str);
            // URV and LRV lines put the number before a space and the units. CreateCalCheckPDF
            // takes the number as the text between ": " and the first space, so the number itself
            // must contain no space.
            str = "URV: " + CalURV + " " + Units;
            dbFileStream.WriteLine(str);
            str = "LRV: " + CalLRV + " " + Units;
            dbFileStream.WriteLine(str);
            str = "Number of Points: " + NumPoints;
            dbFileStream.WriteLine(str);
            str = "Calibrator: " + Calibrator;
            dbFileStream.WriteLine(str);
            dbFileStream.Flush();
        }

        /// <summary>
        /// Create the PDF from the Calibration check record
        /// </summary>
        public static void CreateCalCheckPDF(string strConfigFile = null)
        {
            // Renders one calibration-check record "<name>.txt" as "<name>.pdf" and opens it in
            // the viewer. The record must follow CalStart's header layout, then two more lines,
            // the second of which becomes the signature, then one reading per line; all content
            // goes on one page.
            INativeServices native;

            string sITRV;
            string sLRV;
            string NumPoints;
            string line;
            string strLine;
            string strSign;

            IFileServices FileService = DependencyService.Get<IFileServices>();
            string path = FileService.ExternalStoragePath;

            byte language = 0;
            if (Settings.Current.Contains("DDLanguage"))
                language = Settings.Current.Get<byte>("DDLanguage");

            string strHeader = string.Empty;
            string strFooter = string.Empty;

            if (Settings.Current.Contains("Header"))
                strHeader = Settings.Current.Get<string>("Header");
            if (Settings.Current.Contains("Footer"))
                strFooter = Settings.Current.Get<string>("Footer");
            // Without a record named by the caller, the report is the most recently defined check.
            if (strConfigFile == null && Settings.Current.Contains("CalFileLocation"))
                strConfigFile = path + Settings.Current.Get<string>("CalFileLocation");


            // A missing record gives an alert and no PDF. When neither the argument nor the
            // setting supplies a name, strConfigFile is still null here and the check looks for
            // ".txt" alone.
            if (!FileSystem.Current.AppData.FileExists(strConfigFile + ".txt"))
            {
                UserDialogs.Instance.Alert(TextResource.CalCheckViewPage_InvalidFileID, TextResource.CalCheckListPage_CalCheckErrorID);
                return;
            }

            double LineHeight = 13.0;
            int RowNumber = 13;
            int PageNumber = 1;
            double yPos = 50.0;

            PdfFixedDocument pdfFixedDocument = new PdfFixedDocument();
            PdfPage pdfPage = pdfFixedDocument.Pages.Add();
            PdfStandardFont pdfFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 12);
            PdfStandardFont pdfFontBold = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 12);
            PdfStandardFont pdfFontOblique = new PdfStandardFont(PdfStandardFontFace.HelveticaOblique, 12);
            PdfStandardFont pdfFontCoE = new PdfStandardFont(PdfStandardFontFace.Courier, 12);
            PdfStandardFont pdfFontCoEBold = new PdfStandardFont(PdfStandardFontFace.CourierBold, 12);
            PdfStandardFont pdfFontCoEOblique = new PdfStandardFont(PdfStandardFontFace.CourierOblique, 12);
            PdfFont pdf;
            // Fonts are chosen exactly as in CreatePDF: DDLanguage for the body, the UI culture
            // for headings, with the culture also deciding the body font when DDLanguage is 0.
            switch (language)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 6:
                case 7:
                    pdf = pdfFont;
                    break;
                case 5:
                    pdf = pdfFontCoE;
                    break;
                case 8:
                {
                    Stream fStream = GetEmbeddedResourceStream("Roboto-Light.ttf");
                    PdfUnicodeTrueTypeFont pdfTTFontRu = new PdfUnicodeTrueTypeFont(fStream, 12, true);
                    pdf = pdfTTFontRu;
                    break;

                }
                case 9:
                {
                    Stream fStream = GetEmbeddedResourceStream("NotoSansCJKtc-Regular.ttf");
                    PdfUnicodeTrueTypeFont pdfTTFontZh = new PdfUnicodeTrueTypeFont(fStream, 12, true);
                    pdf = pdfTTFontZh;
                    break;
                }
                default:
                    pdf = pdfFont;
                    break;
            }
            PdfStringAppearanceOptions pdfStyle = new PdfStringAppearanceOptions()
            {
                Brush = new PdfBrush()
            };

            PdfStringLayoutOptions AlignOptions = new PdfStringLayoutOptions()
            {
                VerticalAlign = PdfStringVerticalAlign.Top,
                HorizontalAlign = PdfStringHorizontalAlign.Center,
                X = 305,
                Y = LineHeight
            };

            CultureInfo ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            PdfFont pdfLang;
            PdfFont pdfLangBold;
            PdfFont pdfLangOblique;
            switch (ci.TwoLetterISOLanguageName)
            {
                case "ja":
                {
                    pdfLang = pdfFontCoE;
                    pdfLangBold = pdfFontCoEBold;
                    pdfLangOblique = pdfFontCoEOblique;
                    if (language == 0)
                        pdf = pdfFontCoE;
                    break;

                }
                case "ru":
                {
                    Stream fStream = GetEmbeddedResourceStream("Roboto-Light.ttf");
                    PdfUnicodeTrueTypeFont pdfTTFont = new PdfUnicodeTrueTypeFont(fStream, 12, true);
                    pdfLang = pdfTTFont;
                    pdfLangBold = pdfTTFont;
                    pdfLangOblique = pdfTTFont;
                    if (language == 0)
                        pdf = pdfTTFont;
                    break;
                }
                case "zh":
                {
                    Stream fStream = GetEmbeddedResourceStream("NotoSansCJKtc-Regular.ttf");
                    PdfUnicodeTrueTypeFont pdfTTFontZh = new PdfUnicodeTrueTypeFont(fStream, 12, true);
                    pdfLang = pdfTTFontZh;
                    pdfLangBold = pdfTTFontZh;
                    pdfLangOblique = pdfTTFontZh;
                    if (language == 0)
                        pdf = pdfTTFontZh;
                    break;
                }
                default:
                {
                    pdfLang = pdfFont;
                    pdfLangBold = pdfFontBold;
                    pdfLangOblique = pdfFontOblique;
                    break;
                }
            }

            pdfStyle.Font = pdfLangBold;

            pdfPage.Graphics.DrawString(strHeader, pdfStyle, AlignOptions);

            pdfStyle.Font = pdfLang;

            AlignOptions.HorizontalAlign = PdfStringHorizontalAlign.Center;
            AlignOptions.Y = LineHeight + 25;
            // The report title is fixed text; the record's own first line is read below and not
            // printed.
            line = "Device Calibration Check: Rev 1.0";

            pdfPage.Graphics.DrawString(line, pdfStyle, AlignOptions);

            AlignOptions.HorizontalAlign = PdfStringHorizontalAlign.Left;

            PdfPen pen = new PdfPen(PdfRgbColor.Black, 0.5);

            pdfPage.Graphics.DrawLine(pen, 25, 65, 590, 65);

            AlignOptions.HorizontalAlign = PdfStringHorizontalAlign.Left;
            AlignOptions.X = 25;
            LineHeight += 65;
            AlignOptions.Y = LineHeight;

            // The reader stays open through the header and the readings and is disposed after the
            // reading loop.
            StreamReader myInputStream = new StreamReader(FileSystem.Current.AppData.GetFile(strConfigFile + ".txt").OpenRead());
            int strt = 0;
            // The first line is read and dropped; the loop then prints nine header lines from Y=78
            // down to Y=182.
            string str = myInputStream.ReadLine();
            for (int i = 0; i < 9; i++)                 /*  Print Header Lines    */
            {
                str = myInputStream.ReadLine();
                // On the sixth line, the date, _date keeps the text after its first ": ", so
                // "Date: value" gives "value"; it is appended to the signature later.
                if(i==5)
                {
                    _date = str;
                    int dpos = _date.IndexOf(':');
                    _date = _date.Substring(dpos + 2);
                }
                LineHeight += 13;
                AlignOptions.Y = LineHeight;
                pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            }

            strLine = myInputStream.ReadLine();                             /* PV:  */

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            // The URV number is the text after ": " up to the first space, so "URV: 20 mA" gives
            // "20"; with no space the rest of the line is used. LRV is read the same way below.
            strLine = myInputStream.ReadLine();                             /* URV   */
            sITRV = strLine;
            int pos = sITRV.IndexOf(':');
            sITRV = sITRV.Substring(pos + 2);
            pos = sITRV.IndexOf(' ');
            if (pos != -1) sITRV = sITRV.Substring(0, pos);

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            strLine = myInputStream.ReadLine();                             /* LRV     */
            sLRV = strLine;
            pos = sLRV.IndexOf(':');
            sLRV = sLRV.Substring(pos + 2);
            pos = sLRV.IndexOf(' ');
            if (pos != -1) sLRV = sLRV.Substring(0, pos);

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            // The point count is everything after ": ", so "Number of Points: 5" gives "5"; it has
            // to parse as a 16-bit integer further down.
            strLine = myInputStream.ReadLine();                             /* Points    */
            NumPoints = strLine;
            pos = NumPoints.IndexOf(':');
            NumPoints = NumPoints.Substring(pos + 2);

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);

            // Older files may have no calibrator line. When the line read here has no
            // "Calibrator", a blank "Calibrator: " is printed, and the line just read is kept as
            // the next one.
            strLine = myInputStream.ReadLine();                             /* Calibrator    */
            int calpos = strLine.IndexOf("Calibrator");
            if (calpos != -1)
            {
                LineHeight += 13;
                AlignOptions.Y = LineHeight;
                pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);
            }
            else
            {
                LineHeight += 13;
                AlignOptions.Y = LineHeight;

                pdfPage.Graphics.DrawString("Calibrator: ", pdfStyle, AlignOptions);   /*  Missing calibrator name text   */
            }

            if (calpos != -1)
                strLine = myInputStream.ReadLine();                         /* Date     */

            LineHeight += 13;
            AlignOptions.Y = LineHeight;

            pdfPage.Graphics.DrawString(strLine, pdfStyle, AlignOptions);
            // The signature is the next line with a space and _date appended, so the printed line
            // ends with the record's date.
            strSign = myInputStream.ReadLine() + " " + _date;             /* Signature     */

            // Numbers in the record are parsed with en-US rules, a dot as decimal separator,
            // whatever the device culture is. Expected values step evenly from LRV to URV: with
            // LRV 4, URV 20 and 5 points, rangeIT is 16, incrementIT is 4, and the points expect
            // 4, 8, 12, 16 and 20.
            CultureInfo ciUS = new CultureInfo("en-US");
            float rangeIT = Convert.ToSingle(sITRV, ciUS) - Convert.ToSingle(sLRV, ciUS);
            float incrementIT = rangeIT / (Convert.ToInt16(NumPoints) - 1);

            LineHeight += 13;
            LineHeight += 13;
            // Column titles are two bold rows, "PV" over Expected, Read and Error, and then a rule
            // across the page; the body font is restored afterwards for the readings.
            pdfStyle.Font = pdfLangBold;
            str = "PV";
            AlignOptions.X = 70;
            AlignOptions.Y = LineHeight;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            AlignOptions.X = 170;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            AlignOptions.X = 270;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            LineHeight += 13;
            str = "Point";
            AlignOptions.X = 25;
            AlignOptions.Y = LineHeight;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            str = "Expected";
            AlignOptions.X = 70;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            str = "Read";
            AlignOptions.X = 170;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            str = "Error";
            AlignOptions.X = 270;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);

            LineHeight += 13;
            pdfPage.Graphics.DrawLine(pen, 25, LineHeight, 590, LineHeight);

            pdfStyle.Font = pdf;

            // Each remaining line is one reading, and the loop ends at the end of the file. The
            // expected value comes from the reading's position in the file, not from any number in
            // the line.
            while (true)
            {
                if (myInputStream.EndOfStream)
                    break;
                strLine = myInputStream.ReadLine();
                // An empty line ends the method with an alert before any PDF is saved.
                if(strLine == "")
                {
                    UserDialogs.Instance.Alert("No Calibration Records in file", "CalCheck");
                    return;
                }
                // The first three characters of a reading line are dropped. The reading is what
                // follows up to the first space and the units are the rest, including that space:
                // after the cut, "12.34 mA" gives stRead "12.34" and stUnits " mA".
                strLine = strLine.Substring(3);
                pos = strLine.IndexOf(' ');
                string stRead = strLine.Substring(0, pos);
                string stUnits = strLine.Substring(pos);

                // The digits after the decimal point of the reading set how many decimals the
                // expected value shows: ".34" has 2 and gives format "0.00", no point gives "0",
                // and six or more digits give six decimals.
                int pointpos = strLine.IndexOf('.');

                string stdec;
                if (pointpos == -1)
                    stdec = "0";
                else
                {
                    string stPV = strLine.Substring(pointpos, pos - pointpos);
                    long stLen = stPV.Length - 1;
                    switch (stLen)
                    {
                        case 0:
                            stdec = "0";
                            break;
                        case 1:
                            stdec = "0.0";
                            break;
                        case 2:
                            stdec = "0.00";
                            break;
                        case 3:
                            stdec = "0.000";
                            break;
                        case 4:
                            stdec = "0.0000";
                            break;
                        case 5:
                            stdec = "0.00000";
                            break;
                        case 6:
                            stdec = "0.000000";
                            break;
                        default:
                            stdec = "0.000000";
                            break;
                    }
                }
 

                // strt is the zero-based index of this reading here, so the first line expects
                // exactly LRV.
                float fExpected = Convert.ToSingle(sLRV, ciUS) + (strt * incrementIT);

                bool calcError = false;
                float percent;
                // A reading of "nan" prints "Calc Err" instead of a percentage. Otherwise the
                // error is the absolute difference as a percent of the range: expected 8, read
                // 8.16 and range 16 give 1.00%.
                if (stRead != "nan")
                    percent = Math.Abs((fExpected - Convert.ToSingle(stRead, ciUS)) / rangeIT * 100);
                else
                {
                    percent = 100;
                    calcError = true;
                }

                // strt is increased before printing, so the point numbers shown start at 1.
                strt++;

                LineHeight += 13;
                AlignOptions.Y = LineHeight;
                str = strt.ToString();
                AlignOptions.X = 25;
                pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);

                // The expected value uses the reading's decimals and units, so both columns line
                // up in form.
                str = fExpected.ToString(stdec) + stUnits;
                AlignOptions.X = 70;
                pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);

                // The Read column shows the line after the prefix cut, units included.
                str = strLine;
                AlignOptions.X = 170;
                pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);

                if (calcError)
                    str = "Calc Err";
                else
                    str = percent.ToString("0.00") + "%";

                AlignOptions.X = 270;
                pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);

            }

            myInputStream.Dispose();

            // The certification text starts four rows below the last reading, at X=70.
            LineHeight += 13;
            LineHeight += 13;
            LineHeight += 13;
            LineHeight += 13;
            str = "I certify that this electronic signature is the legal equivalent to my hand written signature.";
            AlignOptions.X = 70;
            AlignOptions.Y = LineHeight;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            str = "I further certify that I performed the Calibration Check on the indicated date and that I";
            LineHeight += 13;
            AlignOptions.Y = LineHeight;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            str = "followed the appropriate procedures.";
            LineHeight += 13;
            AlignOptions.Y = LineHeight;
            pdfPage.Graphics.DrawString(str, pdfStyle, AlignOptions);
            LineHeight += 13;
            LineHeight += 13;
            // strSign always has a space and _date appended, so this match needs the signature
            // line "Signed by:" together with an empty date.
            if (strSign == "Signed by: ")
                strSign = "Signed by: Not Signed";
            AlignOptions.Y = LineHeight;
            pdfPage.Graphics.DrawString(strSign, pdfStyle, AlignOptions);

            pdfPage.Graphics.CompressAndClose();

            // Saving replaces any earlier PDF of the same name.
            IFile PDFFile = FileSystem.Current.Public.GetFile(strConfigFile + ".pdf");
            if (PDFFile.Exists)
                PDFFile.Delete();

            Stream stream = PDFFile.Create();
            pdfFixedDocument.Save(stream);
            stream.Flush();
            stream.Dispose();
 
            native = DependencyService.Get<INativeServices>();

            // The file is looked up again before launching; the viewer starts on the main thread,
            // and when the file is absent the expected path is shown in an alert instead.
            PDFFile = FileSystem.Current.Public.GetFile(strConfigFile + ".pdf");
            if (PDFFile.Exists)
            {
                Device.BeginInvokeOnMainThread(() => native.LaunchPDFViewer(strConfigFile + ".pdf"));
            }
            else
            {
                UserDialogs.Instance.Alert("PDF file could not be opened.  Looking for " + strConfigFile + ".pdf", "CalCheck");
            }
        }

    }
}
