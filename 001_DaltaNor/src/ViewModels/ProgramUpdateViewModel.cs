/*
 * Drives the program update page: on activation it reads the license state, asks the native
 * service for the server's app version, compares it with the installed one, and sets the status
 * text, button text and visibility flags the page binds to, raising change notifications at the
 * end. The install button's action is chosen during that check and stored in BtnFunction, which
 * LibraryInstall later dispatches on: a download, a purchase web page, a support email or a
 * repeated check. The download runs on background tasks, streaming the package to device storage
 * while reporting a progress fraction. A separate routine extracts a zip archive from storage and
 * skips entries whose paths would leave the target directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DaltaNor.Style;
using DaltaNor.Views;
using DaltaNor.ViewModels;
using DaltaNor.TextResources;
using DaltaNor.DependencyObjects;
using DaltaNor.Library;
using GalaSoft.MvvmLight;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

using Xfinium.Pdf;
using Plugin.Messaging;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Acr.UserDialogs;
using Acr.Settings;
using DaltaNor.Licensing;
using Acr.IO;
using Version.Plugin;
namespace DaltaNor.ViewModels
{
	public class ProgramUpdateViewModel : BaseMenuPageViewModel
	{
		public enum CmdFunctions
		{
			None,
			Install,
			Purchase,
			Contact,
			Retry
		}

		/// <summary>
		/// Action for the install button, set by Active and read by LibraryInstall; it is reset to
		/// None at the start of each check, so without a valid license the button does nothing.
		/// </summary>
		CmdFunctions BtnFunction;

		bool _ddFunctionVisible = false;
		public bool DDFunctionVisible { get { return _ddFunctionVisible; } }

		String _ddFunctionText = String.Empty;
		public String DDFunctionText { get { return _ddFunctionText; } }

		public ProgramUpdateViewModel()
		{
			BackCommand = new Command(Back);
			UpdatesCheckCommand = new Command(UpdatesCheck);
			LibraryInstallCommand = new Command(LibraryInstall);

			var fileService = DependencyService.Get<IFileServices>();
		}

		public override GridLength MainBodyHeight { get { return new GridLength(0.73, GridUnitType.Star); } }

		public String AppVersion { get { return String.Format(TextResource.AbouPaget_ProgramRevisionID, CrossVersion.Current.Version); } }

		public String Status { get; set; }
		public String AppUpdateVersion { get; set; }
		public String InstallBtnText { get; set; }

		public bool InstallVisible { get; set; }
		public bool StatusVisible { get; set; }
		public bool ProgressVisible { get; set; }
		public Double ProgressValue { get; set; }

		public bool OldVisible { get; set; }

		public System.Windows.Input.ICommand BackCommand { get; private set; }
		public System.Windows.Input.ICommand DDFunctionCommand { get; private set; }
		public System.Windows.Input.ICommand UpdatesCheckCommand { get; private set; }
		public System.Windows.Input.ICommand LibraryInstallCommand { get; private set; }

		/// <summary>
		/// Recomputes the page state each time the page becomes active. It returns early while a
		/// download is showing progress, so an install in progress keeps its status; the
		/// BackPressed subscription is still made before that return.
		/// </summary>
		public override void Active()
		{
			MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => Back());

			if (ProgressVisible == true)
                return;

			var fileService = DependencyService.Get<IFileServices>();

			ILicenseManager licenseManager = DependencyService.Get<ILicenseManager>();

			bool validLicense = false;

			String strLicPlug = string.Empty;

			BtnFunction = CmdFunctions.None;

			// Only FullNonExpiring and TimeLimited count as licensed; any other or unknown state
			// leaves the page with no status and no install button.
			switch (App.strLicState)
			{
				case "FullNonExpiring":
					validLicense = true;
					break;

				case "TimeLimited":
					validLicense = true;
          
					if(strLicPlug.Contains("0"))
					{
						validLicense = false;

						if(strLicPlug.Contains("10"))
							validLicense = true;
					}

					break;

				case "Unlicensed":
					validLicense = false;
					break;

				default:
					validLicense = false;
					break;

			}

			if (validLicense == false)
			{
				Status = String.Empty;
				AppUpdateVersion = String.Empty;
				InstallBtnText = String.Empty;

				InstallVisible = false;
				StatusVisible = false;
			}
			else
			{
				INativeServices nativeSvc = DependencyService.Get<INativeServices>();

				// Without a connection the server version is blanked, which the empty check below
				// turns into the Retry state.
				if (nativeSvc.GetIsConnected() == false)
				{
					UserDialogs.Instance.Alert(TextResource.DDLibraryPage_NoInternetID,
					                           TextResource.UpdatePageErrorID,
					                           null);

					AppUpdateVersion = "";
				}
				else
				{
					AppUpdateVersion = nativeSvc.GetAppVersion();
				}

				if (AppUpdateVersion == "")
				{
					Status = TextResource.UpdatePage_UpdateUnknownID;
					AppUpdateVersion = TextResource.DDLibraryPage_GetUpdateInfoID;
					InstallBtnText = TextResource.DDLibraryPage_RetryID;

					InstallVisible = true;
					StatusVisible = true;

					BtnFunction = CmdFunctions.Retry;
				}
				else
				{

					// Up to date only when the formatted AppVersion exactly equals this prefix
					// plus the server version, e.g. server 2.1.0 matches "Program Revision:
					// 2.1.0"; any other text is treated as an update being available.
					if (AppVersion == "Program Revision: " + AppUpdateVersion)
					{
						Status = TextResource.UpdatePage_UpToDateID;

						InstallBtnText = String.Empty;

						InstallVisible = false;
						StatusVisible = true;
					}
					else
					{
						Status = TextResource.UpdatePage_UpdateAvailID;
						InstallBtnText = TextResource.DDLibraryPage_InstallID;

						InstallVisible = true;
						StatusVisible = true;

						// System.Version needs dotted numeric strings and throws otherwise.
						// CompareTo is positive when the installed version is newer: installed 2.3
						// against server 2.1 gives a positive result and sets OldVisible.
						var vOld = new System.Version(CrossVersion.Current.Version);
						var vNew = new System.Version(AppUpdateVersion);
						int cmpResult = vOld.CompareTo(vNew);

						if (cmpResult > 0)
							OldVisible = true;
						else
							OldVisible = false;

						// Appended only after the comparison, because System.Version could not
						// parse the suffixed text.
						AppUpdateVersion += " Available";

						String license = String.Empty;
						String password = String.Empty;

						if(Settings.Current.Contains("LicenseID"))
							license = Settings.Current.Get<String>("LicenseID");

						if (Settings.Current.Contains("Password"))
							password = Settings.Current.Get<String>("Password");

						// With no stored license the install goes ahead directly; otherwise the
						// native service's remaining count picks the button: 255 selects Contact,
						// 0 selects Purchase, and any other value selects Install.
						if (license == "")
						{
							BtnFunction = CmdFunctions.Install;
						}
						else
						{
							Byte rem = nativeSvc.GetDDLibraryRemaining(license, password);

							if (rem == 255)
							{
								Status = TextResource.DDLibraryPage_ErrorContactID;
								InstallBtnText = TextResource.DDLibraryPage_ContactID;
								BtnFunction = CmdFunctions.Contact;
							}
							else if (rem == 0)
							{
								Status = TextResource.UpdatePage_UpdateExpiredID;
								InstallBtnText = TextResource.DDLibraryPage_PurchaseID;
								BtnFunction = CmdFunctions.Purchase;
							}
							else
								BtnFunction = CmdFunctions.Install;
						}
					}
				}

			}

			// These are plain auto-properties, so the bound view only sees the new values through
			// the notifications that follow.
			ProgressVisible = false;

			RaisePropertyChanged(() => ProgressVisible);
			RaisePropertyChanged(() => InstallVisible);
			RaisePropertyChanged(() => StatusVisible);
			RaisePropertyChanged(() => InstallBtnText);
			RaisePropertyChanged(() => AppUpdateVersion);
			RaisePropertyChanged(() => Status);
			RaisePropertyChanged(() => OldVisible);

			RaisePropertyChanged(() => AppVersion);
		}

		public override void Inactive()
		{
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");
		}

		private void Back()
		{
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");

			HomePage.Instance.SetDetailPage(HomePage.MenuPages.About);
		}

		private void UpdatesCheck()
		{
			// Active compares the versions again; Inactive first so BackPressed stays subscribed once.
			Inactive();
			Active();
		}

		/// <summary>
		/// Acts on BtnFunction as left by the last Active call; None matches no case and does
		/// nothing.
		/// </summary>
		private void LibraryInstall()
		{
			switch (BtnFunction)
			{
				case CmdFunctions.Install:
					Task.Run(() => PreInstallTask());
					break;

				case CmdFunctions.Purchase:
					WebViewViewModel.Title = TextResource.UpdatePage_PurchaseEmailID;
					WebViewViewModel.Uri = "https://www.zenrotra.example/online_store/sw_up_1yr";
					WebViewViewModel.ReturnTo = HomePage.MenuPages.About;
					WebViewViewModel.bPDF = false;

					HomePage.Instance.SetDetailPage(HomePage.MenuPages.WebView);
					break;

				case CmdFunctions.Contact:
					String licenseID = String.Empty;
							 
					if(Settings.Current.Contains("LicenseID"))
						licenseID = Settings.Current.Get<String>("LicenseID");

					String body = TextResource.DDLibraryPage_LicenseIDlID + licenseID
							  + TextResource.DDLibraryPage_LicenseIDNotFoundlID;

					// The body carries the stored license ID, or nothing between the two resource
					// texts when none is saved.
					CrossMessaging.Current.EmailMessenger.SendEmail(TextResource.AboutPage_EmailAddressID,
																    TextResource.UpdatePage_SupportID, body);
									
					break;

				case CmdFunctions.Retry:
					Active();
					break;
			}
		}

		/// <summary>
		/// Starts InstallTask on a further background task, so the calling task finishes at once.
		/// </summary>
		private void PreInstallTask()
		{
			
			var fileService = DependencyService.Get<IFileServices>();

			String storagePath = fileService.ExternalStoragePath;

			storagePath += StringResources.DocumentDeviceDirectory;

			Task.Run(() => InstallTask());
		}

		private void InstallTask()
		{
			var fileService = DependencyService.Get<IFileServices>();

			String storagePath = fileService.ExternalStoragePath;

			storagePath += StringResources.DocumentDeviceDirectory;

			INativeServices nativeSvc;

			// The page switches into progress mode before any network work; Active checks
			// ProgressVisible and leaves this state alone while it is set.
			Status = TextResource.DDLibraryPage_InstallingID;

			RaisePropertyChanged(() => Status);

			ProgressVisible = true;
			InstallVisible = false;
			StatusVisible = true;

			RaisePropertyChanged(() => ProgressVisible);
			RaisePropertyChanged(() => InstallVisible);
			RaisePropertyChanged(() => StatusVisible);

			String license = String.Empty;
			String password = String.Empty;

			if (Settings.Current.Contains("LicenseID"))
				license = Settings.Current.Get<String>("LicenseID");

			if (Settings.Current.Contains("Password"))
				password = Settings.Current.Get<String>("Password");

			nativeSvc = DependencyService.Get<INativeServices>();
			// The idle timer is disabled for the download and re-enabled on both the
			// short-response path and the completion path.
			nativeSvc.DisableIdleTimer(true);

			// When no license is stored, a fixed fallback license and password are sent instead.
			if (license == "")
			{
				license = "9999";
				password = "DEMO";
			}

			String ContentLength = String.Empty;

			// The password is URL-escaped, while the license value is appended as stored.
			String uri = "https://www.zenrotra.example/dd_library/getdownloadprogram.php?dd_license=" + license + "&dd_password=" + Uri.EscapeDataString(password ?? String.Empty)
				+ "&PlatformCode=14";

			Stream fileStream = nativeSvc.OpenWebStream(uri, ref ContentLength);
						
			String filename = storagePath + "com.zenrotra.devcomff.apk";

			IFile outfile = FileSystem.Current.GetFile(filename);

			Stream outStream = outfile.Create();

			// ContentLength comes back as text through the ref argument, and Convert.ToInt32
			// throws on non-numeric text. A length under 1000 bytes counts as an error response
			// and ends the install with an alert.
			int contentLength = Convert.ToInt32(ContentLength);

			if (contentLength < 1000)
			{
				nativeSvc.DisableIdleTimer(false);
				Status = TextResource.DDLibraryPage_ErrorContactID;
				RaisePropertyChanged(() => Status);
				ProgressVisible = false;
				RaisePropertyChanged(() => ProgressVisible);

				UserDialogs.Instance.Alert(TextResource.DDLibraryPage_StreamErrorID, 
				                           TextResource.UpdatePageErrorID, null);

				return;
			}

			Int64 bytesRead = 0;
			Byte[] buffer = new Byte[4096];
			int outBytes = 0;
			bool bDownloaded = false;
			try
			{
				while (!bDownloaded)
				{
					// The fraction is computed before each read, so it lags one chunk: 8192 bytes
					// written of 32768 gives 0.25. The last value is set on the pass whose read
					// returns zero.
					ProgressValue = (double)bytesRead / contentLength;
					RaisePropertyChanged(() => ProgressValue);

					outBytes = fileStream.Read(buffer, 0, 4096);
					// A zero-byte read marks the end of the stream; the output file is closed here
					// and the flag ends the loop.
					if (outBytes == 0)
					{
						outStream.Dispose();
						bDownloaded = true;
					}
					else
					{
						outStream.Write(buffer, 0, outBytes);
						bytesRead += outBytes;
					}
				}
			}
			catch (Exception ex)
			{
				// The exception text is shown to the user and the exception is then rethrown to
				// the task.
				UserDialogs.Instance.Alert(TextResource.DDLibraryPage_StreamErrorID + ex.ToString());
				throw;
			}

			Status = "Download Complete";
			RaisePropertyChanged(() => Status);
			ProgressVisible = false;
			RaisePropertyChanged(() => ProgressVisible);
			nativeSvc.DisableIdleTimer(false);

			UserDialogs.Instance.Alert(TextResource.UpdatePage_DownloadCompleteID);
			return;
		}

		/// <summary>
		/// When called with true, starts a fresh InstallTask on a background task; false does
		/// nothing.
		/// </summary>
		private void ExitConform(bool exit)
		{
			if (exit)
			{
				Task.Run(() => InstallTask());
			}
		}
		                         
		/// <summary>
		/// Sets the progress fraction and notifies the view so a bound progress bar redraws.
		/// </summary>
		private void UpdateDownloadProgess(double dvalue)
		{
			ProgressValue = dvalue;
			RaisePropertyChanged(() => ProgressValue);
		}

		/// <summary>
		/// Extracts DDLibrary.zip from external storage into the document directory. A false flag
		/// reports a download error instead, and a missing archive reports the zip as missing. Both
		/// download message subscriptions are dropped first.
		/// </summary>
		private void unZip(bool flag)
		{
			MessagingCenter.Unsubscribe<FormsBackgrounding.Messages.DownloadFinishedMessage, Boolean>(this, "DownloadFinishedMessage");
			MessagingCenter.Unsubscribe<FormsBackgrounding.Messages.DownloadProgressMessage>(this, "DownloadProgressMessage");

			var fileServices = DependencyService.Get<IFileServices>();
			var nativeSvc = DependencyService.Get<INativeServices>();

			String storagePath = fileServices.ExternalStoragePath;

			storagePath += StringResources.DocumentDeviceDirectory;

			Status = TextResource.DDLibraryPage_InstallingID;

			RaisePropertyChanged(() => Status);

			ProgressVisible = true;
			InstallVisible = false;
			StatusVisible = true;

			RaisePropertyChanged(() => ProgressVisible);
			RaisePropertyChanged(() => InstallVisible);
			RaisePropertyChanged(() => StatusVisible);

			if(!flag)
			{
				nativeSvc.DisableIdleTimer(false);

				UserDialogs.Instance.Alert("Error downloading DD Library.  Try again");

				Status = TextResource.DDLibraryPage_DownloadErrorID;
				RaisePropertyChanged(() => Status);
				ProgressVisible = false;
				RaisePropertyChanged(() => ProgressVisible);
				return;
			}

			// The archive is looked up at the storage root, not in the document directory that
			// entries are written into.
			IFile testFile = FileSystem.Current.Public.GetFile(fileServices.ExternalStoragePath + "/DDLibrary.zip");

			if(!testFile.Exists)
			{
				UserDialogs.Instance.Alert(TextResource.DDLibraryPage_ZipMissingID);

				Status = TextResource.DDLibraryPage_DownloadErrorID;
				RaisePropertyChanged(() => Status);
				ProgressVisible = false;
				RaisePropertyChanged(() => ProgressVisible);
				return;
			}

			Stream zipFile = testFile.OpenRead();

			ZipInputStream s = new ZipInputStream(zipFile);
			long fileSize = zipFile.Length;
			long currSize = 0;

			ZipEntry theEntry;
			String name;
			String directoryName;
			String fileToWrite;

			byte[] data = new byte[4096];

			theEntry = s.GetNextEntry();

			try
			{
				while (theEntry != null)
				{
					// Progress is the sum of compressed entry sizes over the archive's byte
					// length, e.g. 3 MB of compressed data from a 10 MB archive gives 0.3. Zip
					// headers add bytes to the archive, so the sum stays below its length.
					ProgressValue = (double)currSize / fileSize;
					RaisePropertyChanged(() => ProgressValue);

					name = theEntry.Name;

					// Entries that are empty, rooted, contain a colon or climb above the base are
					// skipped instead of extracted.
					if (!IsEntryInsideBase(name))
					{
						theEntry = s.GetNextEntry();
						continue;
					}

					fileToWrite = Path.Combine(storagePath, name);

					if (theEntry.IsDirectory == true)
					{
						// For a directory entry such as "docs/", Path.GetDirectoryName drops the
						// empty last segment, which yields the base path plus "docs".
						directoryName = Path.GetDirectoryName(fileToWrite);

						if (directoryName.Length > 0)
						{
							var dir = FileSystem.Current.GetDirectory(directoryName);
							if(!dir.Exists)
								dir.Create();
						}
					}
					else
					{
						IFile outfile = FileSystem.Current.GetFile(fileToWrite);
						// CompressedSize is counted before the copy, so progress reflects this
						// entry on the next pass.
						currSize += theEntry.CompressedSize;

						using (var streamWriter = outfile.Create())
						{
							// StreamUtils.Copy reads the zip stream only to the end of the current
							// entry.
							StreamUtils.Copy(s, streamWriter, data);
						}
					}

					theEntry = s.GetNextEntry();
				}
			}
			catch (Exception ex)
			{
				UserDialogs.Instance.Alert(TextResource.DDLibraryPage_StreamErrorID + ex.ToString());
				throw;
			}
			s.Dispose();

			// The archive is deleted only after every entry has been processed without an
			// exception.
			testFile.DeleteIfExists();
			
			Status = TextResource.DDLibraryPage_InstallCompleteID;
			RaisePropertyChanged(() => Status);
			ProgressVisible = false;
			RaisePropertyChanged(() => ProgressVisible);

			nativeSvc.DisableIdleTimer(false);
		}

		/// <summary>
		/// Tracks depth while walking path segments, ignoring "." and empty segments. "a/../b" goes
		/// 1, 0, 1 and passes; "a/../../b" reaches -1 and fails; "C:x" fails on the colon.
		/// </summary>
		private static bool IsEntryInsideBase(String name)
		{
			if (String.IsNullOrEmpty(name) || name[0] == '/' || name[0] == '\\' || name.Contains(":"))
				return false;

			int depth = 0;
			foreach (var part in name.Split('/', '\\'))
			{
				if (part == "..")
				{
					if (--depth < 0)
						return false;
				}
				else if (part.Length > 0 && part != ".")
					depth++;
			}
			return true;
		}
	}

}
