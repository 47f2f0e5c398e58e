/*
 * Backs a menu row drawn as a button labeled with the item's Label, whose colors follow the item's
 * drawing style. A click opens a menu, an edit display or a method, chosen by the item type, and
 * passes InternalId to the matching service call. The menu and method calls run on a thread-pool
 * task so the click returns at once, while the edit display call runs on the calling thread.
 * Refresh raises change notices for the text and both colors.
 */
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using System;
using DaltaNor.FFcppEngine;
using DaltaNor.Style;

namespace DaltaNor.ViewModels
{
    public class ButtonItemViewModel : BaseMenuItemViewModel
    {
        public ButtonItemViewModel(IMenuItem mi, IDeviceExplorerServices deviceExploerServices) : base(mi, deviceExploerServices)
        {
            ClickCommand = new Command(Click);
        }
        public override void Refresh()
        {
            base.Refresh();
            RaisePropertyChanged(() => ButtonText);
            RaisePropertyChanged(() => ButtonTextColor);
            RaisePropertyChanged(() => ButtonBackground);
        }

        public string ButtonText
        {
            get
            {
                return _mi.Label;
            }
        }

        public GridLength LabelWidth
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.2, GridUnitType.Star) : new GridLength(0.3, GridUnitType.Star);
            }
        }

        public GridLength DataWidth
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.6, GridUnitType.Star) : new GridLength(0.5, GridUnitType.Star);
            }
        }
        public Color ButtonTextColor
        {
            get
            {
                // Method and EditDisplay styles get their own colors; any other style uses the
                // plain button colors, and ButtonBackground below follows the same mapping.
                switch (_mi.Style)
                {
                    case DrawingStyles.Method:
                        return ColorResources.MethodText;
                    case DrawingStyles.EditDisplay:
                        return ColorResources.EditDisplayText;
                    default:
                        return ColorResources.ButtonText;
                }
            }
        }

        public Color ButtonBackground
        {
            get
            {
                switch (_mi.Style)
                {
                    case DrawingStyles.Method:
                        return ColorResources.MethodBackground;
                    case DrawingStyles.EditDisplay:
                        return ColorResources.EditDisplayBackground;
                    default:
                        return ColorResources.ButtonBackground;
                }
            }
        }
        public ICommand ClickCommand { get; private set; }
        private void Click()
        {
            switch (_mi.ItemType)
            {
                case ItemType.Menu:
                    // The task is not awaited, so an exception thrown inside ExecuteNewMenu does
                    // not reach this handler; the Method case below works the same way.
                    Task.Run(new Action(() => _deviceExploerServices.ExecuteNewMenu(InternalId)));
                    break;
                case ItemType.EditDisplay:
                        _deviceExploerServices.ExecuteEditDisplay(InternalId);
                        break;
                case ItemType.Method:
                        Task.Run(new Action(() => _deviceExploerServices.ExecuteMethod(InternalId)));
                        break;
                default:
                    // Only Menu, EditDisplay and Method items are expected on a button; any other
                    // type throws from inside the click command.
                    throw new Exception("Invalid type " + _mi.ItemType.ToString() + " in Button Click");
            }
        }
    }
}
