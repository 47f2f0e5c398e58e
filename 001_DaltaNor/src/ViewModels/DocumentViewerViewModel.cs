using System;
using System.Windows.Input;
using Acr.IO;
using DaltaNor.Views;
using static DaltaNor.Views.HomePage;
using GalaSoft.MvvmLight;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
	/// <summary>
	/// Document viewer view model.
	/// </summary>
	public class DocumentViewerViewModel : BaseMenuPageViewModel
    {
		#region constructors
		public DocumentViewerViewModel()
		{
			ReturnCommand = new Command(Return);
		}
		#endregion // constructors

		#region properties
		public string SourceFile { get; set; }

		/// <summary>
		/// The percentage height of the body in the main grid
		/// </summary>
		/// <value>The main body height.</value>
		public override GridLength MainBodyHeight {
			get { return new GridLength(0.88, GridUnitType.Star); }
		}
		#endregion // properties
		public static MenuPages ReturnTo { get; set; }

		public ICommand ReturnCommand { get; private set; }

		public override void Active()
		{
			// Looks only for device.pdf in the public folder.
			var fi = Acr.IO.FileSystem.Current.Public.GetFile("device.pdf");
			if (!fi.Exists) {
				// When missing, the source is cleared.
				SourceFile = String.Empty;
				RaisePropertyChanged(() => SourceFile);
				return;
			}
			SourceFile = fi.FullName;
			RaisePropertyChanged(() => SourceFile);
		}

		private static void Return()
        {
			// ReturnTo is static, so the caller must set it before this page opens.
			HomePage.Instance.SetDetailPage(ReturnTo);
        }
    }
}
