/*
 * The phone stand-in. It boots the Android head (the GALTETRO.Droid assembly) as Android would: the
 * app's Application, then its MainLauncher activity, on a main thread that it runs as a message
 * loop. It then reads typed actions from standard input, one a line, carries each out on the main
 * thread as a user's touch would arrive, waits until the app is idle and prints what changed
 * outside the app (notifications, other apps opening). `show` prints the screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.OS;
using GALTETRO.Stubs.Android;

namespace GALTETRO.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Looper.PrepareMainLooper();
            // With the network off (`network off`), the app's server calls fail as they do on a phone without one.
            System.Net.Http.HttpClient.DefaultProxy = new NoNetwork();
            // The phone keeps its network setting in its folder, while the app is closed and from one run to the next.
            var network = Path.Combine(Phone.Dir, "network");
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = !File.Exists(network) || File.ReadAllText(network).Trim() != "off";
            // The camera and gallery are other apps: they come in front and return at once with the file that `photo` chose.
            Plugin.Media.CrossMedia.Current.OpenApp = app =>
            {
                var back = new System.Threading.Tasks.TaskCompletionSource(System.Threading.Tasks.TaskCreationOptions.RunContinuationsAsynchronously);
                Phone.OpenOtherApp(app + " opens");
                Phone.Handler.Post(() => { Phone.ReturnFromOtherApp(); back.SetResult(); });
                return back.Task;
            };
            System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new HttpCalls());
            var app = Assembly.Load(new AssemblyName("GALTETRO.Droid"));
            Phone.Boot(app);
            var reader = new Thread(ReadActions) { IsBackground = true, Name = "input" };
            reader.Start();
            Looper.Loop();
            return 0;
        }

        static void ReadActions()
        {
            var echo = Console.IsInputRedirected;
            WaitUntilIdle();
            PrintEvents();
            Console.WriteLine($"phone ready (folder {Phone.Dir}); actions: {Actions.Help}");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (echo) Console.WriteLine("> " + line);
                if (line == "quit") break;
                if (line.StartsWith("wait ") || line == "wait")
                {
                    var seconds = double.TryParse(line.Substring(4).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s) ? s : 1;
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                }
                else
                {
                    // What is not on screen yet may still come (a dialog or tour after a delay): a person looks again for 1.5 s.
                    var output = RunOnMainThread(line);
                    for (var tries = 0; tries < 6 && output != null && (output.StartsWith("nothing called") || output.StartsWith("no ")); tries++)
                    {
                        Thread.Sleep(250);
                        output = RunOnMainThread(line);
                    }
                    if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
                }
                WaitUntilIdle();
                PrintEvents();
            }
            WaitUntilIdle();
            PrintEvents();
            Looper.MainLooper.Quit();
        }

        static string RunOnMainThread(string line)
        {
            string output = null;
            using var done = new ManualResetEventSlim();
            Phone.Handler.Post(() =>
            {
                try { output = Actions.Run(line); }
                catch (Exception e) { output = "error: " + e; }
                finally { done.Set(); }
            });
            done.Wait();
            return output;
        }

        static void PrintEvents()
        {
            foreach (var e in Phone.TakeEvents()) Console.WriteLine("* " + e);
        }

        /// <summary>Waits until the main thread, the network and the app's other threads (its CPU time) have had nothing to do for a moment (at most 20 s).</summary>
        static void WaitUntilIdle()
        {
            var looper = Looper.MainLooper;
            var until = System.Environment.TickCount64 + 20000;
            var cpu = System.Environment.CpuUsage.TotalTime;
            long cpuBusy = 0;
            while (System.Environment.TickCount64 < until)
            {
                Thread.Sleep(50);
                var now = System.Environment.CpuUsage.TotalTime;
                if ((now - cpu).TotalMilliseconds > 10) cpuBusy = System.Environment.TickCount64;
                cpu = now;
                if (!looper.Working && !looper.HasDueWork && HttpCalls.Open == 0
                    && System.Environment.TickCount64 - Math.Max(Math.Max(looper.LastBusy, HttpCalls.LastEnded), cpuBusy) >= 400) return;
            }
        }
    }

    /// <summary>Counts the requests on their way (the runtime's HTTP diagnostic events), so a slow reply is waited for.</summary>
    class HttpCalls : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int open;
        public static int Open => Volatile.Read(ref open);
        public static long LastEnded;

        public void OnNext(System.Diagnostics.DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref open);
            else if (e.Key == "System.Net.Http.Response")
            {
                LastEnded = System.Environment.TickCount64;
                Interlocked.Decrement(ref open);
            }
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    /// <summary>Sends every request to a closed port while the phone has no network.</summary>
    class NoNetwork : System.Net.IWebProxy
    {
        public System.Net.ICredentials Credentials { get; set; }
        public Uri GetProxy(Uri destination) => new Uri("http://127.0.0.1:9");
        public bool IsBypassed(Uri host) => Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
    }
}
