/*
 * Shows one calibrator's fields and offers three actions: return to the calibrator list, use this
 * calibrator for the check, or open the edit page. Using it stores a one-line summary in settings
 * and moves on to the CalCheckDefine page. Editing copies the four fields into the edit view model
 * through its static Instance, marks the record as existing and snapshots it as the starting
 * values. The edit page's SaveIt later writes saved values back through this class's Instance.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using DaltaNor.DependencyObjects;
using DaltaNor.Views;
using Acr.IO;
using Version.Plugin;
using Acr.Settings;

namespace DaltaNor.ViewModels
{
    public class CalCheckCalibratorDetailViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Each constructor sets this, so the edit page's SaveIt can push the saved values into the
        /// current detail page.
        /// </summary>
        public static CalCheckCalibratorDetailViewModel Instance;

        /// <summary>
        /// Filled from outside, with RaisePropertyChanged called afterwards, because the setters do
        /// not notify on their own.
        /// </summary>
        public string Manufacturer { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        public string SerialNum { get; set; } = string.Empty;
        public string ExpDate { get; set; } = string.Empty;

        #region Constructor
        public CalCheckCalibratorDetailViewModel()
        {
            Instance = this;

            BackCommand = new Command(Return);
            UseCommand = new Command(UseIt);
            EditCommand = new Command(EditIt);
        }
        #endregion

        #region MainBodyHeight
        public override GridLength MainBodyHeight
        {
            get
            {
                return new GridLength(0.8, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Column widths match the edit page: star values summing to 1.0 on tablets and 0.98
        /// elsewhere.
        /// </summary>
        public GridLength Width1
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.05, GridUnitType.Star);
                else return new GridLength(0.03, GridUnitType.Star);
            }
        }

        public GridLength Width2
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.3, GridUnitType.Star);
                else return new GridLength(0.27, GridUnitType.Star);
            }
        }

        public GridLength Width3
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.01, GridUnitType.Star);
                else return new GridLength(0.0005, GridUnitType.Star);
            }
        }

        public GridLength Width4
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.58, GridUnitType.Star);
                else return new GridLength(0.649, GridUnitType.Star);
            }
        }

        public GridLength Width5
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.01, GridUnitType.Star);
                else return new GridLength(0.0005, GridUnitType.Star);
            }
        }

        public GridLength Width6
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.05, GridUnitType.Star);
                else return new GridLength(0.03, GridUnitType.Star);
            }
        }
        #endregion

        #region Commands
        public ICommand BackCommand
        {
            private set;
            get;
        }

        public ICommand UseCommand
        {
            private set;
            get;
        }

        public ICommand EditCommand
        {
            private set;
            get;
        }
        #endregion

        #region OnkeyDown
        public override void Active()
        {
            // Back handling is active only while the page is active; Inactive, Return and UseIt
            // all remove it.
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) =>
            {
                Return();
            });
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }
        #endregion

        #region Function

        private void Return()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibrator);
        }

        private void UseIt()
        {
            // For example, manufacturer M1, model X2, serial 123 and expiry E give "M1 X2, SN:
            // 123, Cal Due: E".
            string sCurrentCalibrator = Manufacturer + " " + Model + ", SN: " + SerialNum + ", Cal Due: " + ExpDate;
            // Stored under the CurrentCalibrator key, replacing any earlier choice.
            Settings.Current.Set("CurrentCalibrator", sCurrentCalibrator);

            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckDefine);
        }

        private void EditIt()
        {
            // The edit page is shown before its fields are set. InitValues has to come last, after
            // the fields and the flag, so the snapshot matches what was copied.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibratorDetailEdit);

            CalCheckCalibratorDetailEditViewModel.Instance.Manufacturer = Manufacturer;
            CalCheckCalibratorDetailEditViewModel.Instance.Model = Model;
            CalCheckCalibratorDetailEditViewModel.Instance.SerialNum = SerialNum;
            CalCheckCalibratorDetailEditViewModel.Instance.ExpDate = ExpDate;
            CalCheckCalibratorDetailEditViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailEditViewModel.Instance.Manufacturer);
            CalCheckCalibratorDetailEditViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailEditViewModel.Instance.Model);
            CalCheckCalibratorDetailEditViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailEditViewModel.Instance.SerialNum);
            CalCheckCalibratorDetailEditViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailEditViewModel.Instance.ExpDate);
            // False sends the edit page's save through the replace path, which finds this record's
            // line by its starting values.
            CalCheckCalibratorDetailEditViewModel.Instance.bNewCalibrator = false;
            CalCheckCalibratorDetailEditViewModel.Instance.InitValues();
        }
        #endregion
    }
}
