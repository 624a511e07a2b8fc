using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GALTETRO.Backend;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GALTETRO.Tests
{
    /// <summary>
    /// The program as a user meets it: a fresh server stand-in in this process and a new phone
    /// (stubs/Device, run as its own process on a folder of its own) pointed at it. Each Run starts
    /// the app on that phone, types the actions and returns what the phone printed.
    /// </summary>
    public sealed class PhoneSession : IDisposable
    {
        readonly WebApplication server;
        public string Url { get; }
        public string Dir { get; } = Directory.CreateTempSubdirectory("galtetro-phone").FullName;
        /// <summary>The calls as the server received them: path (/api/Method) and body (the arguments as a JSON array).</summary>
        public List<(string Path, string Body)> Received { get; } = new List<(string Path, string Body)>();

        public PhoneSession()
        {
            server = Backend.Backend.Build("--urls", "http://127.0.0.1:0");
            server.Use(async (context, next) =>
            {
                context.Request.EnableBuffering();
                var body = await new StreamReader(context.Request.Body, leaveOpen: true).ReadToEndAsync();
                context.Request.Body.Position = 0;
                lock (Received) Received.Add((context.Request.Path.Value, body));
                await next();
            });
            server.StartAsync().GetAwaiter().GetResult();
            Url = server.Urls.First();
        }

        /// <summary>The login page's quick tour on a new phone, closed by tapping each step's text.</summary>
        public static readonly string[] LoginTour = { "tap Enter Username", "tap Enter Password", "tap Click to login", "tap You can able to reset password" };

        /// <summary>
        /// The dashboard's quick tour of a user's first login, closed by tapping "Tap to continue" once
        /// a step: 2 for sara with no market chosen (market, tiles), 4 for a user with the three trainings.
        /// </summary>
        public static string[] DashboardTour(int steps) => Enumerable.Repeat("tap Tap to continue", steps).ToArray();

        /// <summary>The phone's first start: allows the camera and closes the login quick tour.</summary>
        public string FirstStart(params string[] actions) =>
            Run(new[] { "answer Allow" }.Concat(LoginTour).Concat(actions).ToArray());

        public string Run(params string[] actions)
        {
            // The phone's build beside this one: bin/<config>/net10.0 in the repo, or an artifacts folder.
            var here = AppContext.BaseDirectory.TrimEnd('/');
            var device = Path.Combine(here, "..", "..", "GALTETRO.Device", Path.GetFileName(here), "GALTETRO.Device.dll");
            if (!File.Exists(device))
                device = Path.Combine(here, "..", "..", "..", "..", "..", "stubs", "Device", "bin", Path.GetFileName(Path.GetDirectoryName(here)), "net10.0", "GALTETRO.Device.dll");
            var start = new ProcessStartInfo("dotnet", Path.GetFullPath(device))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["GALTETRO_APP_URL"] = Url;
            start.Environment["GALTETRO_PHONE_DIR"] = Dir;
            using var phone = Process.Start(start);
            var error = phone.StandardError.ReadToEndAsync();
            foreach (var action in actions) phone.StandardInput.WriteLine(action);
            phone.StandardInput.WriteLine("quit");
            var output = phone.StandardOutput.ReadToEnd();
            phone.WaitForExit();
            return output + error.Result;
        }

        public void Dispose()
        {
            server.StopAsync().GetAwaiter().GetResult();
            Directory.Delete(Dir, true);
        }
    }
}
