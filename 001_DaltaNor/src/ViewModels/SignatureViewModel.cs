/*
 * Finishes a calibration check once the user accepts or declines an electronic signature, then
 * saves the report locally, to the cloud, or both. Both commands lead into FinishCalCheck, which
 * copies a temporary report into the final .txt with the calibration type and signer inserted,
 * calls ConfigureService to build the PDF, and reads the license and storage settings. It then
 * parses fixed lines of the .txt for tag, model, device ID, date and notes, appends a JSON record
 * to a shared local file when local saving applies, and uploads the record, .txt and .pdf when the
 * cloud login succeeds. Last, it may delete the local files, switches the home page to the
 * calibration view and passes that view's static instance the file name, cloud ID and signature
 * details.
 */
using Acr.IO;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.Enums;
using DaltaNor.Services;
using DaltaNor.TextResources;
using DaltaNor.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    /// <summary>
    /// View model for the signature page; the name the user types is bound to SignatureName and
    /// written into the report, the local record and the cloud record.
    /// </summary>
    public class SignatureViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Starts empty, so accepting without typing a name signs the report with an empty string.
        /// </summary>
        public string SignatureName { get; set; } = string.Empty;
        public string SignatureAgreement { get; set; } = string.Empty;
        /// <summary>
        /// Set from outside this class; it is appended after "As " in the report line, the local
        /// record's calType, the cloud upload and the view page's AsFoundAsLeft text.
        /// </summary>
        public string asFound;

        /// <summary>
        /// Overwritten by each new instance in the constructor, so it refers to the most recently
        /// constructed view model.
        /// </summary>
        public static SignatureViewModel Instance;

        public SignatureViewModel()
        {
            Instance = this;

            // Both commands end in FinishCalCheck; they differ only in the signer name they leave
            // in SignatureName.
            AcceptCommand = new Command(AcceptSignature);
            CancelCommand = new Command(CancelSignature);
            SignatureAgreement = "By entering your name and clicking the \"I Accept\" button, you are signing this Calibration Report electronically. You agree your Electronic Signature is the legal equivalent of your manual/handwritten signature on this Calibration Report. You also agree that no certification authority or other third party verification is necessary to validate your Electronic Signature, and that the lack of such certification or third party verification will not in any way affect the enforceability of your Electronic Signature. ";
        }

#region Public Properties
        /// <summary>
        /// The six WidthN values are star sizes, which split space in proportion to the star total
        /// of the same grid. On phones they add up to 1.0; on other idioms to 0.98, so Width4 there
        /// gets 0.649 / 0.98, about 66%.
        /// </summary>
        public GridLength Width1
        {
            get {
                if(Device.Idiom == TargetIdiom.Phone)
                    return new GridLength(0.05, GridUnitType.Star);
                else
                    return new GridLength(0.03, GridUnitType.Star);
            }
        }
        public GridLength Width2
        {
            get {
                if (Device.Idiom == TargetIdiom.Phone)
                    return new GridLength(0.3, GridUnitType.Star);
                else
                    return new GridLength(0.27, GridUnitType.Star);
            }
        }
        /// <summary>
        /// Width3 and Width5 are the thin columns: 0.01 star on phones and 0.0005 star elsewhere.
        /// </summary>
        public GridLength Width3
        {
            get {
                if (Device.Idiom == TargetIdiom.Phone)
                    return new GridLength(0.01, GridUnitType.Star);
                else
                    return new GridLength(0.0005, GridUnitType.Star);
            }
        }
        public GridLength Width4
        {
            get {
                if (Device.Idiom == TargetIdiom.Phone)
                    return new GridLength(0.58, GridUnitType.Star);
                else
                    return new GridLength(0.649, GridUnitType.Star);
            }
        }
        public GridLength Width5
        {
            get {
                if (Device.Idiom == TargetIdiom.Phone)
                    return new GridLength(0.01, GridUnitType.Star);
                else
                    return new GridLength(0.0005, GridUnitType.Star);
            }
        }
        public GridLength Width6
        {
            get {
                if (Device.Idiom == TargetIdiom.Phone)
                    return new GridLength(0.05, GridUnitType.Star);
                else
                    return new GridLength(0.03, GridUnitType.Star);
            }
        }
        /// <summary>
        /// Fixed at 0.88 star for every device idiom, unlike the WidthN values.
        /// </summary>
        public override GridLength MainBodyHeight
        {
            get {
                return new GridLength(0.88, GridUnitType.Star);
            }
        }
#endregion

#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
        /// <summary>
        /// Raises the change notice again on each activation, so a bound view redraws the agreement
        /// text even though the property raises no event when set.
        /// </summary>
        public override void Active()
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void
        {
            RaisePropertyChanged(() => SignatureAgreement);
        }

        public ICommand AcceptCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        /// <summary>
        /// Static, so it is shared by all instances; it is reassigned on each local save before
        /// use.
        /// </summary>
        static IDirectory _currentDir;

        /// <summary>
        /// Drops the BackPressed subscription before leaving, so this page no longer reacts to the
        /// hardware back button once the device explorer is shown.
        /// </summary>
        private void Return()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
        /// <summary>
        /// Raises the change notice for SignatureName before saving, then runs the whole save flow
        /// with the name as entered.
        /// </summary>
        private void AcceptSignature()
        {
            RaisePropertyChanged(() => SignatureName);
            FinishCalCheck();
        }
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void

#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
        /// <summary>
        /// The literal "Not Signed" replaces any typed name and goes into the report line, the
        /// local record and the cloud upload exactly like a real signature.
        /// </summary>
        private void CancelSignature()
        {
            SignatureName = "Not Signed";
            FinishCalCheck();
        }
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void

        /// <summary>
        /// Shape of one record in the local CalibrationDataFF.txt file; with no JsonProperty
        /// attributes the JSON keys are the lowercase property names as written.
        /// </summary>
        public class CalCheckDBData
        {
            public string tag { set; get; }
            public string model { set; get; }
            public string date { set; get; }
            public string deviceID { set; get; }
            public string filename { set; get; }
            public string notes { set; get; }
            public string calType { set; get; }
            public string signature { set; get; }
        }

        /// <summary>
        /// Target of the login response from GetUserAsync; only FullRights is read here, and it is
        /// the only bool, while the other flags are strings.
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
        /// Target of the AddCloudFileAsync response; only CalCheckId is read, and it becomes the
        /// cloud ID for the file uploads and for the view page. DeviceID maps to the "long_tag"
        /// key.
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
            [JsonProperty("long_tag")]
            public string DeviceID { get; set; }
            [JsonProperty("file_name")]
            public string FileName { get; set; }
            [JsonProperty("notes")]
            public string Notes { get; set; }
            [JsonProperty("caltype")]
            public string CalType { get; set; }
            [JsonProperty("signature")]
            public string Signature { get; set; }
            [JsonProperty("calcheck_id")]
            public string CalCheckId { get; set; }
        }

        /// <summary>
        /// async void, so exceptions and completion cannot be observed by the commands that call
        /// it. The step order matters: the .txt must be finished before the PDF is built and before
        /// its lines are parsed, and the local record is written before the cloud upload.
        /// </summary>
        async void FinishCalCheck()
        {

            INativeServices native = DependencyService.Get<INativeServices>();
            IFileServices directories = DependencyService.Get<IFileServices>();
            string CalCheckPathRoot;
            string strCalCheckFile;
            string CalCheckFile;
            string strCalRecordFile;
            byte copyLocal;
            byte cloud;
            bool bIsConnected;
            bool bFirstBasket = false;
            bool bNoConnection = false;
            bool bBasketOut;
            string Path2;
            string LicenseID;
            string LicensePW;
            String CalCheckID = string.Empty;
            string ext_path = directories.ExternalStoragePath;

            strCalCheckFile = string.Empty;
            string NameOnly = string.Empty;


            // With no stored setting, local copying is on (1).
            if (Settings.Current.Contains("CopyLocal"))
                copyLocal = Settings.Current.Get<byte>("CopyLocal");
            else
                copyLocal = 1;
            // strCalCheckFile is the full path without extension; NameOnly keeps the setting's
            // relative value for the cloud file name. Without the setting both stay empty, so the
            // files become "temp.txt" and ".txt" under the app-data root.
            if (Settings.Current.Contains("CalFileLocation"))
            {
                strCalCheckFile = ext_path + Settings.Current.Get<string>("CalFileLocation");
                NameOnly = Settings.Current.Get<string>("CalFileLocation");
            }
            // The temporary report is read line by line and copied into the final .txt, keeping
            // UTF-8 for both.
            StreamReader reader = new StreamReader(FileSystem.Current.AppData.CreateFile(strCalCheckFile + "temp.txt").OpenRead(), Encoding.UTF8);
            StreamWriter writer = new StreamWriter(FileSystem.Current.AppData.CreateFile(strCalCheckFile + ".txt").OpenWrite(), Encoding.UTF8);

            int count = 0;
            while (!reader.EndOfStream)
            {
                if (count == 15)
                {
                    writer.WriteLine("Calibration Type: As " + asFound);
                    writer.WriteLine("Signed by: " + SignatureName);
                }
                else
                {
                    string tempLine = reader.ReadLine();
                    writer.WriteLine(tempLine);
                }
                count++;
            }
            reader.Dispose();
            // The temp file is deleted after its reader is disposed; the writer is then flushed
            // and disposed so the .txt is complete before the PDF step.
            var file = FileSystem.Current.Public.GetFile(strCalCheckFile + "temp.txt");
            if (file.Exists)
                file.Delete();
            writer.Flush();
            writer.Dispose();
            // Create pdf file
            ConfigureService.CreateCalCheckPDF();

            CalCheckPathRoot = strCalCheckFile;
            CalCheckFile = NameOnly;
            string fileName = strCalCheckFile + ".pdf";
            bIsConnected = native.GetIsConnected();
            byte theCloud;
            // Any nonzero Cloud setting counts as cloud on (1); a missing setting counts as off.
            if (Settings.Current.Contains("Cloud"))
                theCloud = Settings.Current.Get<byte>("Cloud");
            else
                theCloud = 0;
            if (theCloud == 0)
                cloud = 0;
            else
                cloud = 1;
            LicenseID = string.Empty;
            LicensePW = string.Empty;
            // Missing credentials stay as empty strings and are still passed to the cloud calls.
            if (Settings.Current.Contains("LicenseID"))
                LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password"))
                LicensePW = Settings.Current.Get<string>("Password");

            if (bIsConnected && cloud == 1)
            {
                string userdata;
                // The login call runs on a pool thread through Task.Run and its string result is
                // awaited.
                userdata = await Task.Run<string>(async () =>
                {
                    return await native.GetUserAsync(LicenseID, LicensePW);
                });

                // A response without "license_id" counts as a failed login: it clears bIsConnected
                // and shows the response text, or a generic message when the response is "0".
                if (!userdata.Contains("license_id"))
                {
                    bIsConnected = false;
                    if (userdata != "0")
                        UserDialogs.Instance.Alert(userdata, TextResource.Configuration_ErrorTitleID, null);
                    else
                        UserDialogs.Instance.Alert("User Cloud Login Failed", TextResource.Configuration_ErrorTitleID, null);
                }
                else
                {
                    //create the data
                    UserData user = JsonConvert.DeserializeObject<UserData>(userdata);
                    // A response that contains "license_id" leaves bIsConnected true, whatever
                    // FullRights holds, so the subscription alert below appears only after a
                    // rejected login.
                    if (user.FullRights)
                    {
                        bIsConnected = true;
                    }
                }

                if (!bIsConnected)
                {
                    //only showing public data
                    string msg = "Subscription Error, only showing saved calibrations for this user";
                    UserDialogs.Instance.Alert(msg, TextResource.Configuration_ErrorTitleID, null);
                }
            }

            // With the cloud on but no usable connection, copyLocal is forced to 1, so the record
            // is still written to the local file below.
            if ((cloud == 1) && (!bIsConnected))
            {
                UserDialogs.Instance.Alert("Cloud not available, local save only", TextResource.Configuration_ErrorTitleID, null);
                copyLocal = 1;
            }

            //get the device information
            Path2 = "/ZenroTra/";

            StreamReader rdr;
            rdr = new StreamReader(FileSystem.Current.AppData.GetFile(strCalCheckFile + ".txt").OpenRead());
            string line;
            line = rdr.ReadLine();
            line = rdr.ReadLine();
            CalCheckPathRoot = line;
            int pos;
            // Each value is the text after the first ':' minus one more character, meant for the
            // space. Example: "Tag: PT-101" has ':' at index 3, so Substring(5) gives "PT-101". A
            // line without ':' gives IndexOf -1 and only drops its first character.
            pos = CalCheckPathRoot.IndexOf(':');
            CalCheckPathRoot = CalCheckPathRoot.Substring(pos + 2);
            line = rdr.ReadLine();
            string strTag = line;
            pos = strTag.IndexOf(':');
            strTag = strTag.Substring(pos + 2);
            line = rdr.ReadLine();
            string strModel = line;
            pos = strModel.IndexOf(':');
            strModel = strModel.Substring(pos + 2);
            line = rdr.ReadLine();
            string strDeviceID = line;
            pos = strDeviceID.IndexOf(':');
            strDeviceID = strDeviceID.Substring(pos + 2);
            line = rdr.ReadLine();
            strCalRecordFile = line;
            pos = strCalRecordFile.IndexOf(':');
            strCalRecordFile = strCalRecordFile.Substring(pos + 2);
            line = rdr.ReadLine();
            string strDate = line;
            pos = strDate.IndexOf(':');
            strDate = strDate.Substring(pos + 2);
            line = rdr.ReadLine();
            line = rdr.ReadLine();
            line = rdr.ReadLine();
            string strNotes = line;
            pos = strNotes.IndexOf(':');
            strNotes = strNotes.Substring(pos + 2);

            // The local record is written when local copying is on, including when forced on
            // above, or when the cloud is off.
            if ((copyLocal != 0) || (cloud == 0))
            {
                //write to local DB
                _currentDir = FileSystem.Current.GetDirectory(ext_path + Path2);
                // The folder under external storage is created on first use so the record file can
                // be opened inside it.
                if (!_currentDir.Exists)
                    _currentDir.Create();
                var savefile = FileSystem.Current.GetFile(ext_path + Path2 + "CalibrationDataFF.txt");
                StreamWriter wrtr;
                // Existing file: the stream is moved to its end and the encoding has no byte-order
                // mark, so none is written into the middle of the file. New file: Encoding.UTF8
                // writes a mark at its start.
                if (savefile.Exists)
                {
                    Encoding utf8noBom = new UTF8Encoding(false);
                    wrtr = new StreamWriter(FileSystem.Current.AppData.GetFile(ext_path + Path2 + "CalibrationDataFF.txt").OpenWrite(), utf8noBom);
                    wrtr.BaseStream.Seek(0, SeekOrigin.End);
                }
                else
                    wrtr = new StreamWriter(FileSystem.Current.AppData.GetFile(ext_path + Path2 + "CalibrationDataFF.txt").OpenWrite(), Encoding.UTF8);

                CalCheckDBData item = new CalCheckDBData
                {
                    tag = strTag,
                    model = strModel,
                    date = strDate,
                    deviceID = strDeviceID,
                    filename = CalCheckPathRoot,
                    notes = strNotes,
                    calType = asFound,
                    signature = SignatureName
                };
                string json = JsonConvert.SerializeObject(item);

                // Position is 0 for a new file and the file length for an existing one, so every
                // record after the first starts with a comma. Example: an existing 180-byte file
                // gets ",{...}" on a new line; the first record gets no comma.
                if (wrtr.BaseStream.Position > 4)
                    json = json.Insert(0, ",");
                wrtr.WriteLine(json);


                wrtr.Dispose();
            }

            rdr.Dispose();

            if ((cloud == 1) && (bIsConnected))
            {
                //write the device record to DB on cloud
                string cloudFileName = CalCheckFile.Substring(10);
                // The cloud file name is the CalFileLocation setting minus its first 10
                // characters; a shorter setting makes Substring throw.
                string addnew = string.Empty;

                // Local helper that hides the loading indicator, shows the message and sets
                // bNoConnection, which blocks the cloud-only viewer copy, the file deletion and
                // the cloud flag for the view page.
                void theErr(string msg)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert(msg, TextResource.ConfigListPage_ConfigErrorID, null);
                    bNoConnection = true;
                }

                addnew = await Task.Run<string>(async () =>
                {
                    return await native.AddCloudFileAsync(LicenseID, LicensePW, strTag, strModel, strDeviceID, cloudFileName, strNotes, strDate, asFound, SignatureName, (byte)CloudFileType.calCheckRecord);
                });
                // A "0" response also lacks "license_id", so it passes both checks and theErr runs
                // twice, showing two alerts.
                if (addnew == "0")
                    theErr("Error logging in to Cloud");
                if (!addnew.Contains("license_id"))
                    theErr(addnew);

                if(!bNoConnection)
                {
                    //get the calcheck_id
                    var configinfo = JsonConvert.DeserializeObject<AddNew>(addnew);
                    CalCheckID = configinfo.CalCheckId;
                    // An empty calcheck_id shows an alert and skips both uploads, but
                    // bNoConnection stays false.
                    if (CalCheckID == "")
                    {
                        UserDialogs.Instance.Alert(TextResource.Configuration_RecordErrorID, TextResource.Configuration_ErrorTitleID, null);
                    }
                    else
                    {
                        // The .txt is sent first under the new cloud ID; the .pdf is sent only if
                        // the .txt upload returned true. A failed upload shows an alert only and
                        // does not set bNoConnection.
                        bBasketOut = await Task.Run<bool>(async () =>
                        {
                            return await native.SendCloudFileAsync(LicenseID, LicensePW, strCalCheckFile + ".txt", CalCheckID, (byte)CloudFileType.calCheckRecord);
                        }); 
                        bFirstBasket = bBasketOut;
                        if (!bFirstBasket)
                        {
                            UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFileTxtID, TextResource.Configuration_ErrorTitleID, null);
                        }
                        else
                        {
                            bBasketOut = await Task.Run<bool>(async () =>
                            {
                                return await native.SendCloudFileAsync(LicenseID, LicensePW, strCalCheckFile + ".pdf", CalCheckID, (byte)CloudFileType.calCheckRecord);
                            });
                            bFirstBasket = bBasketOut;
                            if (!bFirstBasket)
                            {
                                UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFilePdfID, TextResource.Configuration_ErrorTitleID, null);
                            }
                        }
                    }
                }
            }
            // Hides the loading indicator on every path, including paths where theErr already hid
            // it.
            UserDialogs.Instance.HideLoading();
            // When the record lives only in the cloud, the PDF is copied to DeviceCalCheck.pdf and
            // the viewer opens the copy. The local report files are deleted further down.
            // Otherwise CreateCalCheckPDF has already opened the PDF.
            if ((cloud == 1) && (bIsConnected) && copyLocal == 0 && !bNoConnection)
            {
                string tempFileName = ext_path + Path2 + "DeviceCalCheck.pdf";

                var source = FileSystem.Current.Public.GetFile(fileName);
                var destination = FileSystem.Current.Public.GetFile(tempFileName);
                // The target is cleared first so the copy does not collide with a PDF left from an
                // earlier check.
                destination.DeleteIfExists();
                source.CopyTo(tempFileName);


                // The viewer launch is posted to the UI thread.
                Device.BeginInvokeOnMainThread(() => native.LaunchPDFViewer(tempFileName));
            }
            // The save-complete alert appears on every path, including after cloud errors.
            UserDialogs.Instance.Alert(TextResource.CalCheckPage_SaveCompID, TextResource.CalCheckListPage_CalCheckID, null);
            // Local .txt and .pdf files are removed only when the cloud is on, local copying is off
            // and no upload error occurred.
            if (cloud == 1 && copyLocal == 0 && !bNoConnection)
            {
                var deleter = FileSystem.Current.Public.GetFile(CalCheckPathRoot + ".txt");
                if (deleter.Exists)
                    deleter.Delete();
                deleter = FileSystem.Current.Public.GetFile(CalCheckPathRoot + ".pdf");
                if (deleter.Exists)
                    deleter.Delete();
            }

            // Drops the BackPressed subscription before switching the detail page to the
            // calibration view.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckView);
            // Passes just the file name, the text after the last '/', together with the type, date
            // and signer to the view page, then refreshes it. bCreatePDF is set false because the
            // PDF already exists. The record is shown from the cloud, by its new ID, only when its
            // local files were removed after the cloud save.
            CalCheckViewViewModel.Instance.CalRecordFileName = strCalCheckFile.Substring(strCalCheckFile.LastIndexOf('/') + 1);
            CalCheckViewViewModel.Instance.bCloud = (cloud == 1) && (bIsConnected) && copyLocal == 0 && !bNoConnection;
            CalCheckViewViewModel.Instance.CloudIndex = CalCheckID;
            CalCheckViewViewModel.Instance.AsFoundAsLeft = "Calibration Type: As " + asFound;
            CalCheckViewViewModel.Instance.bCreatePDF = false;
            CalCheckViewViewModel.Instance.SignatureDate = strDate;
            CalCheckViewViewModel.Instance.Signature = SignatureName;
            CalCheckViewViewModel.Instance.Update();
        }
    }
}
