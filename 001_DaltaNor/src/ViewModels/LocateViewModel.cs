/*
 * Holds a device's coordinates, the current coordinates and a heading as settable properties for
 * the locate page. It exposes its newest instance through a static field. The Back command, the
 * Exit command and the hardware back message all return to the configuration detail page.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using DaltaNor.Views;
using System.Timers;
using ICSharpCode.SharpZipLib.Zip;
using Xfinium.Pdf;
using Xfinium.Pdf.Graphics;

namespace DaltaNor.ViewModels
{
    public class LocateViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Set to the newest instance at construction, so other code can reach the current page
        /// model.
        /// </summary>
        public static LocateViewModel Instance;
        private int idistance;
		public string Distance { get; set; } = string.Empty;
        

        /// <summary>
        /// Degree-to-radian factor, and below it the equatorial Earth radius in kilometres.
        /// </summary>
        private double _d2r = (System.Math.PI / 180.0);
        private double _eQuatorialEarthRadius = 6378.137;  

        public LocateViewModel()
        {
            Instance = this;
            BackCommand = new Command(Back);
            ExitCommand = new Command(Exit);
        }
        public double dDeviceLatitude { get; set; }
        public double dDeviceLongitude { get; set; }
        public double dLatitude { get; set; }
        public double dLongitude { get; set; }
        public double dHeading { get; set; }

        private bool bFlash = true;

        public override GridLength MainBodyHeight { get { return new GridLength(0.73, GridUnitType.Star); } }  
        public ICommand BackCommand { get; private set; }
        public ICommand ExitCommand { get; private set; }
        
        public override void Active()
        {           
			 // The BackPressed subscription lasts only while the page is active, because Inactive
			 // removes it.
			 MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) =>  OnBackPressed( sender ) );                    
        }
        public override void Inactive()
        {
            
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }
        
		private void Back( ){
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.ConfigDetail);
		}
		/// <summary>
		/// Exit and Back lead to the same configuration page.
		/// </summary>
		private void Exit( ){
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.ConfigDetail);
		}
        private void OnBackPressed( App sender )
        {
             Back( );
        }
    }
}
