using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DaltaNor.Host
{
    /// <summary>
    /// The phone's part of Xamarin.Forms: an Android platform with one UI thread, the caller's.
    /// BeginInvokeOnMainThread runs the action at once on the UI thread, and from another thread
    /// once the screen command in hand is done; StartTimer uses a real timer.
    /// </summary>
    public class FormsPlatform : IPlatformServices, ISystemResourcesProvider
    {
        public static void Init()
        {
            var platform = new FormsPlatform();
            Device.PlatformServices = platform;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
        }

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Held by a screen command while it runs, as the phone's one UI thread is.
        /// </summary>
        public static readonly object UIThread = new object();

        public void BeginInvokeOnMainThread(Action action)
        {
            lock (UIThread)
                action();
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }

        public Ticker CreateTicker() => new TimerTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Large => 22, _ => 17 };
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Console.WriteLine("[open] " + uri);
        public void QuitApplication() => Environment.Exit(0);

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        class TimerTicker : Ticker
        {
            Timer _timer;
            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 16, 16);
            protected override void DisableTimer() => _timer?.Dispose();
        }
    }
}
