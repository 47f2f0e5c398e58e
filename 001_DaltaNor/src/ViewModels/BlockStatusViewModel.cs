/*
 * Shows a numbered list of block status entries parsed from the strings in
 * App.FF.blockStatusItems, each split into a block name and a status. Active rebuilds the list and
 * subscribes to the "BackPressed" message. Inactive and Return both remove that subscription, and
 * Return then switches the home page detail to the DeviceExplorer page. The constructor stores the
 * new instance in the static Instance field.
 */
using DaltaNor.Views;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class BlockStatusViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// One read-only list row: index, block and status are fixed at construction and exposed
        /// only through getters.
        /// </summary>
        public class FFBlockStatus
        {
            private readonly string _index;
            private readonly string _block;
            private readonly string _status;

            public FFBlockStatus(string index, string block, string status)
            {
                _index = index;
                _block = block;
                _status = status;
            }

            public string Index
            {
                get
                {
                    return _index;
                }
            }

            public string Block
            {
                get
                {
                    return _block;
                }
            }

            public string Status
            {
                get
                {
                    return _status;
                }
            }
        }

        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed view model.
        /// </summary>
        public static BlockStatusViewModel Instance;
        private readonly ObservableCollection<FFBlockStatus> _items;

        private FFBlockStatus _selectedItem;
        private bool _deviceInitDone;
        private string _status;
        private byte _node;
        private byte _foundCount;

        public BlockStatusViewModel()
        {
            _items = new ObservableCollection<FFBlockStatus>();
            _deviceInitDone = false;
            _foundCount = 0;

            Instance = this;
            ReturnCommand = new Command(Return);

            _selectedItem = null;
            RaisePropertyChanged(() => Items);
        }

        public override GridLength MainBodyHeight
        {
            get
            {
                return new GridLength(0.68, GridUnitType.Star);
            }
        }

        public ObservableCollection<FFBlockStatus> Items
        {
            get
            {
               return _items;
            }
        }

        public FFBlockStatus Item
        {
            get
            {
                return _selectedItem;
            }

            set
            {
            }
        }

        public ICommand ReturnCommand
        {
            get;
            private set;
        }

        public override void Active()
        {
            // Running row number, turned into the two-digit Index text of each row.
            int i = 0;
            // гарантированно отсеиваем предыдущие результаты
            _items.Clear();

            string block;
            string status;
            int Pos;            
            
            // перебираем список записей о состоянии блоков
            foreach (string line in App.FF.blockStatusItems)
            {
                // The status text follows the ",STS>" marker. For "abcdB7,STS>ON", Pos is 6, block
                // is Substring(4, 2) = "B7" and status is "ON". If the marker is missing (Pos =
                // -1) or starts before index 4, Substring throws ArgumentOutOfRangeException.
                Pos = line.IndexOf(",STS>", StringComparison.Ordinal);
                block = line.Substring(4, Pos - 4);
                status = line.Substring(Pos + 5);
                // "D2" pads to two digits ("00", "01" and so on). From 100 onward the index has
                // three digits.
                _items.Add(new FFBlockStatus(i.ToString("D2"), block, status));                
                i++;
            }

            _selectedItem = null;
            RaisePropertyChanged(() => Items);
            // Paired with the Unsubscribe in Inactive and Return, so repeated activations do not
            // stack handlers.
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Return());
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        private void Return()
        {
            // Unsubscribes before navigating so that a later back press does not call Return again
            // on this page.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

        public void ListClear()
        {
            _items.Clear();
            RaisePropertyChanged(() => Items);
        }
    }
}
