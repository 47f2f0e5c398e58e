using DaltaNor.Bluetooth;
using DaltaNor.DependencyObjects;
using DaltaNor.FFcppEngine;
using DaltaNor.Licensing;
using DaltaNor.Localize;
using Xamarin.Forms;

namespace DaltaNor.Host
{
    public static class Startup
    {
        /// <summary>
        /// Does the phone's part and no more: the Forms platform, the app's DependencyService
        /// implementations (own platform code and the stand-ins), then a new App.
        /// </summary>
        public static App Start()
        {
            FormsPlatform.Init();
            DependencyService.RegisterSingleton<IFileServices>(new FileServices());
            DependencyService.RegisterSingleton<ILocalize>(new Localize());
            DependencyService.RegisterSingleton<ILicenseManager>(new LicenseManager());
            DependencyService.RegisterSingleton<INativeServices>(new NativeServices());
            DependencyService.RegisterSingleton<IBluetoothService>(new Stubs.Devices.BluetoothRadio());
            DependencyService.RegisterSingleton<USB.IUSBService>(new Stubs.Devices.USBPort());
            DependencyService.RegisterSingleton<Ethernet.IEthernetService>(new Stubs.Devices.EthernetLink());
            DependencyService.RegisterSingleton<HartEngine.IHartEngine>(new Stubs.HartEngine.HartEngine());
            DependencyService.RegisterSingleton<IFFcppEngine>(new Stubs.FFEngine.FFEngine());
            return new App();
        }
    }
}
