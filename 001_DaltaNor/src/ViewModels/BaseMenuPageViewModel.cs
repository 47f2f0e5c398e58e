/*
 * Base for page view models. It supplies bar heights that depend on the device, leaves the body
 * height to subclasses, and wires a menu command that refreshes the shared home menu and opens it.
 * A static map links view models to their pages and is shared by every subclass.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public abstract class BaseMenuPageViewModel:ViewModelBase
    {
        public static Dictionary<BaseMenuPageViewModel,ContentPage> PageLocatorDictionary =  new Dictionary<BaseMenuPageViewModel, ContentPage>();

        #region "Constructor"

        public BaseMenuPageViewModel()
        {
            MenuCommand = new Command(Menu);
        }

        ~BaseMenuPageViewModel()
        {
            if (PageLocatorDictionary.ContainsKey(this)) PageLocatorDictionary.Remove(this);
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Star sizes are relative, so on a phone 0.075 beside rows totalling 1 takes 7.5% of the
        /// height; other idioms get 0.06.
        /// </summary>
        public GridLength CaptionBarHeight
        {
            get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.075, GridUnitType.Star) : new GridLength(0.06, GridUnitType.Star); }
        }

        public GridLength ButtonBarHeight
        {
            get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.075, GridUnitType.Star) : new GridLength(0.06, GridUnitType.Star); }
        }

        public abstract GridLength MainBodyHeight { get;}

        #endregion

        #region "Commands"

        public ICommand MenuCommand { get; private set; }

        #endregion

        #region "Methods"

        public virtual void Active()
        {

        }

        public virtual void Inactive()
        {
            
        }

        public virtual void Refresh()
        {

        }

        /// <summary>
        /// Refreshes the menu's images and colours before setting IsPresented, so they match the
        /// current page when shown.
        /// </summary>
        private static void Menu(object obj)
        {
            HomeMenuViewModel.Instance.Update();
            Views.HomePage.Instance.IsPresented = true;
        }




        #endregion
    }
}
