/*
 * Runs a step-by-step calibration check on a connected device. Active reads the point count and
 * the LRV/URV range from settings, works out the value step between points, and sends the start
 * command off the UI thread. CalData then parses each device reading, picks a display format from
 * its decimal places, and shows the value to apply next. CalPointSave appends the raw reading to
 * the stream shared through ConfigureService and moves to the next point; after the last point it
 * ends the run, closes the stream and asks whether the check was as-found or as-left before
 * opening the signature page.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Acr.Settings;
using Acr.UserDialogs;

using DaltaNor.Views;
using DaltaNor.Bluetooth;
using DaltaNor.Services;

namespace DaltaNor.ViewModels
{
	public class CalCheckViewModel : BaseMenuPageViewModel
	{
		#region CalCheckDBData
		/// <summary>
		/// Holds the fields of one calibration check record, all as strings.
		/// </summary>
		public class CalCheckDBData
		{
			public string tag { get; set; }
			public string model { get; set; }
			public string date { get; set; }
			public string deviceID { get; set; }
			public string filename { get; set; }
			public string notes { get; set; }
			public string calType { get; set; }
			public string signature { get; set; }
		}
		#endregion

		private string _connectionStatus = TextResources.TextResource.ConnectedID;

		private int _networkActivityImageIndex;
		private static StreamWriter dbFileStream;
		private static Acr.IO.IDirectory _currentDir;

		private float _step;
		private float _curValue;
		private String _pvReading = string.Empty;
		private string _pvData = string.Empty;
		private string strDecPt;
		private string units;

		private int _maxPoints = 0;
		private int _curPoint = 0;


		private static string databasePath;

		/// <summary>
		/// Points at the most recently constructed instance, assigned in the constructor.
		/// </summary>
		public static CalCheckViewModel Instance;

		public CalCheckViewModel()
		{
			Instance = this;

			SaveCommand = new Command(CalPointSave);
			QuitCommand = new Command(CalQuit);

			// This subscription is made once per instance and is removed only in BtStateChange,
			// when a state other than Connected arrives.
			MessagingCenter.Subscribe<IBluetoothService, string>(this, "BtStateChange", (sender, state) =>
			{
				BtStateChange(state);
			});
		}

		public string Points { get; set; }
		public string Apply { get; set; }
		public string PVReading { get { return _pvReading; } }

		public override GridLength MainBodyHeight
		{
			get
			{
				return new GridLength(.88, GridUnitType.Star);
			}
		}
		public string DeviceName
		{
			get
			{
				return string.Format(TextResources.TextResource.DeviceModelID, App.FF.DeviceName);
			}
		}

		public string DD
		{
			get
			{
				return string.Format(TextResources.TextResource.DDID, App.FF.DD);
			}
		}

		public string Tag
		{
			get
			{
				return string.Format(TextResources.TextResource.TagID, App.FF.Tag);
			}
		}

		public string BTState
		{
			get
			{
				return _connectionStatus;
			}
		}

		public ImageSource ActivityImage
		{
			get
			{
				return ImageSource.FromFile(Style.ImageResources.ActivityImage[_networkActivityImageIndex]);
			}
		}

		public ICommand SaveCommand { get; private set; }
		public ICommand QuitCommand { get; private set; }

		public override void Active()
		{
			Apply = string.Empty;
			_pvReading = string.Empty;
			_pvData = string.Empty;
			Points = string.Empty;

			RaisePropertyChanged(() => Apply);
			RaisePropertyChanged(() => PVReading);
			RaisePropertyChanged(() => Points);

			//get points from settings and calculate step amount based on LRV nad URV and number of points.

			string mp = Acr.Settings.Settings.Current.Get<string>("NumPoints");
			// _curPoint is 1-based, so the page shows "point 1 of N" first.
			_maxPoints = Convert.ToInt32(mp);
			_curPoint = 1;
			Points = TextResources.TextResource.CalCheckPage_PointID + _curPoint.ToString()
												 + TextResources.TextResource.CalCheckPage_OfID + mp;
			RaisePropertyChanged(() => Points);


			string LRV = Acr.Settings.Settings.Current.Get<string>("CalLRV");
			string URV = Acr.Settings.Settings.Current.Get<string>("CalURV");

			// Parsing with en-US means the stored range always uses '.' as the decimal separator,
			// whatever the device locale.
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
			_curValue = Convert.ToSingle(LRV, ci);
			// Points are spread evenly with both ends included: LRV 0, URV 100 and 5 points give a
			// step of 25, so the values are 0, 25, 50, 75 and 100.
			_step = (Convert.ToSingle(URV, ci) - _curValue) / (_maxPoints - 1);


			RaisePropertyChanged(() => BTState);

			MessagingCenter.Subscribe<FF>(this, "NetworkActivity", (sender) =>
				NetworkActivity()
			);

			// The device command runs on the thread pool so Active returns without waiting for it.
			Task.Run(() =>
				DeviceExplorerViewModel.MenuControl.Command(App.COMMAND_CAL_CHECK1) );

		}

		public override void Inactive()
		{
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");
		}

		/// <summary>
		/// The reading is read as three leading characters, then the number up to the first space,
		/// then the units. For "xxx12.345 mA", r is 8, PV becomes "12.345", units becomes " mA"
		/// with its leading space, and the '.' at 5 gives ".345", three places.
		/// </summary>
		public void CalData(string str)
		{

			_pvData = str;
			int r = str.IndexOf(' ');
			_pvReading = "PV = " + str.Substring(3, r - 3);
			units = str.Substring(r, str.Length - (r));

			int d = str.IndexOf('.');

			if (d == -1)
			{
				strDecPt = "0";
			}

			else
			{
				string temp = str.Substring(d, r - d);
				int decPts = temp.Length - 1;
				// Zero to six decimal places each map to a format with that many zeros; anything
				// longer is capped at six.
				switch (decPts) {
					case 0:
						strDecPt = "0";
						break;
					case 1:
						strDecPt = "0.0";
						break;
					case 2:
						strDecPt = "0.00";
						break;
					case 3:
						strDecPt = "0.000";
						break;
					case 4:
						strDecPt = "0.0000";
						break;
					case 5:
						strDecPt = "0.00000";
						break;
					case 6:
						strDecPt = "0.000000";
						break;
					default:
						strDecPt = "0.000000";
						break;
				}
			}



			// The value to apply is shown with the same precision as the device's own reading.
			Apply = TextResources.TextResource.CalCheckPage_ApplyID + _curValue.ToString(strDecPt) + units;
			RaisePropertyChanged(() => Apply);
			_pvReading = _pvReading + units;
			RaisePropertyChanged(() => PVReading);


		}


		private void CalQuit()
		{
			DeviceExplorerViewModel.MenuControl.Command(16u);
			HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckList);
		}

		private void CalPointSave()
		{
			// Saving is refused until CalData has stored a new reading since the last save.
			dbFileStream = ConfigureService.dbFileStream;
			if (_pvData == "")
				UserDialogs.Instance.Alert("Not ready to save", "CalCheck");
			else {
				// The raw reading line is written unchanged and flushed, so each point is stored
				// as soon as it is saved.
				dbFileStream.WriteLine(_pvData);
				dbFileStream.Flush();
				_pvData = string.Empty;
				_curPoint++;
				// With 5 points, the fifth save raises _curPoint to 6 and ends the run.
				if (_curPoint > _maxPoints)
				{
					//finished with cal points, so turn off cal point command
					DeviceExplorerViewModel.MenuControl.Command(App.COMMAND_AUTO_EXIT);
					// The shared stream is closed here, after the final point has been written.
					dbFileStream.Dispose();
					var config = new ConfirmConfig
					{
						Title = TextResources.TextResource.CalCheckPage_CalibrationTypeID,
						CancelText = TextResources.TextResource.CalCheckPage_AsFoundID,
						OkText = TextResources.TextResource.CalCheckPage_AsLeftID,
						Message = string.Format(TextResources.TextResource.CalCheckPage_WhatTypeID, 
							                    	TextResources.TextResource.CalCheckPage_CalCheckID),
						OnAction = CalChoice
					};
					UserDialogs.Instance.Confirm(config);
				}
				else
				{
					_curValue += _step;
					Points = TextResources.TextResource.CalCheckPage_PointID + _curPoint.ToString()
			                 + TextResources.TextResource.CalCheckPage_OfID + _maxPoints.ToString();
					RaisePropertyChanged(() => Points);

				}
			}
					
		}
		/// <summary>
		/// OK is the As Left button, so true selects the Left text and Cancel selects Found.
		/// </summary>
		private void CalChoice(bool exit)
		{
			string found;
			if(exit){
				found = TextResources.TextResource.CalCheckPage_LeftID;
			}
			else
			{
				found = TextResources.TextResource.CalCheckPage_FoundID;
			}
			HomePage.Instance.SetDetailPage(HomePage.MenuPages.Signature);
			SignatureViewModel.Instance.asFound = found;
		}
			
		private void BtStateChange(string state)
		{
			// Any state other than Connected counts as a lost connection.
			if (state != BluetoothConnectionState.Connected)
			{
				//let the calling code know connection has been lost
				App.FF.Service.KillDeviceObject();
				//stop listening for state change
				MessagingCenter.Unsubscribe<IBluetoothService, string>(this, "BtStateChange");
				//Home page, delete existing device explorer
				HomePage.Instance.DeleteDetailPage(HomePage.MenuPages.DeviceExplorer);
				// The page only changes when the user is on the device explorer; other pages stay
				// where they are.
				if (HomePage.Instance.SelectedPage == HomePage.MenuPages.DeviceExplorer)
					HomePage.Instance.SetDetailPage(HomePage.MenuPages.BluetoothDevices);
					

			}

			RaisePropertyChanged(() => BTState);
		}


		#region "Private Methods"
		private void NetworkActivity()
		{
			_networkActivityImageIndex++;
			// The index cycles through 0, 1 and 2, one image each, on every activity message.
			if (_networkActivityImageIndex > 2) _networkActivityImageIndex = 0;
			RaisePropertyChanged(() => ActivityImage);
		}
		#endregion
	}
}
