using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Reflection;
using DaltaNor.Host;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaltaNor.Tests
{
    /// <summary>
    /// Starts the app as the host does, in a storage folder of its own, with the answers the
    /// console dialogs will read.
    /// </summary>
    public static class TestApp
    {
        public static string Home { get; private set; }

        public static App Start(string answers = "", Action<string> prepare = null)
        {
            WaitForQuietModem();
            Home = Path.Combine(Path.GetTempPath(), "daltanor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("DALTANOR_HOME", Home);
            return Restart(() =>
            {
                Answer(answers);
                prepare?.Invoke(Home);
            });
        }

        /// <summary>
        /// Starts the app again on the same storage folder, as a new process would.
        /// </summary>
        public static App Restart(Action prepare = null)
        {
            Acr.Settings.Settings.Current = null;
            // A new process starts with no device attached.
            App.ConnectionState = false;
            // Pages and view models of an earlier app would still hear the app's messages.
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
            while (Rg.Plugins.Popup.Services.PopupNavigation.Instance.Top != null)
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync().Wait();
            prepare?.Invoke();
            NativeServices.Exit = () => ShutDown = true;
            ShutDown = false;
            return Startup.Start();
        }

        public static bool ShutDown { get; private set; }

        /// <summary>
        /// An earlier app's engine may still be talking to its modem (a rescan or identify a test
        /// left running); once the next app is up, those replies would reach the new app's requests.
        /// Waits until the earlier FF has had no request waiting for a second.
        /// </summary>
        static void WaitForQuietModem()
        {
            if (App.FF == null)
                return;
            var queue = (ICollection)typeof(FF).GetField("_packetQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App.FF);
            var quiet = Stopwatch.StartNew();
            var limit = Stopwatch.StartNew();
            while (quiet.ElapsedMilliseconds < 1000 && limit.ElapsedMilliseconds < 15000)
            {
                if (queue.Count != 0)
                    quiet.Restart();
                Thread.Sleep(20);
            }
        }

        public static void Answer(string answers) => Console.SetIn(new StringReader(answers));

        public static string Screen(App app) => DaltaNor.Host.Screen.Render(app);

        public static void Do(App app, params string[] commands)
        {
            foreach (var command in commands)
                DaltaNor.Host.Screen.Execute(app, command);
        }
    }
}
