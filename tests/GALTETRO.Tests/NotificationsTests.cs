using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace GALTETRO.Tests
{
    public class NotificationsTests
    {
        static readonly string[] LoginRavi = new[] { "type UserName_Port ravi", "type Password_Port Ravi2024", "tap button_login_port", "wait 2" }
            .Concat(PhoneSession.DashboardTour(4)).ToArray();

        // N1: the inbox loads its second page as the list reaches its end, deletes a row and then all
        // (after the confirmation), and an opened feedback item shows the feedback of its own level;
        // with the network off the tapped item stays in the inbox, and opens once the network is back.
        // D1: a new phone shows the quick tour (four steps) and the login page's status bar colour.
        [Fact]
        public void InboxPagesDeletesAndOpensTheTappedItem()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(new[] { "show" }.Concat(LoginRavi).Concat(new[]
            {
                "tap Notifications", "wait 1", "show", "show",
                "check Safety Quiz is still open.", "tap ic_actiondelete", "wait 1", "show",
                "network off", "tap Your supervisor has given feedback on \"Retail Maths\".", "wait 1", "network on",
                "tap Your supervisor has given feedback on \"Retail Maths\".", "wait 2", "show", "tap Back", "wait 1",
                "check Checkbox", "tap ic_actiondelete", "show", "answer OK", "wait 1", "tap Notifications", "wait 1", "show",
            }).ToArray());
            var screens = output.Split("== ");
            Assert.Equal(4, Regex.Matches(output, "the touch closed the overlay").Count);
            Assert.DoesNotContain("FATAL EXCEPTION", output);
            Assert.Contains(screens, x => x.StartsWith("LoginPage") && x.Contains("status bar #408D7B"));
            Assert.Contains(screens, x => x.StartsWith("MENU (NotificationInboxPage)") && x.Contains("list (10 items)"));
            Assert.Contains(screens, x => x.Contains("list (13 items)") && x.Contains("Product Knowledge has been assigned to you."));
            Assert.Contains(screens, x => x.Contains("list (10 items)") && !x.Contains("Safety Quiz is still open."));
            // The level comes from the tapped item, not from the last push (none here).
            Assert.Contains(screens, x => x.StartsWith("MENU (FeedbackSuggestionPage)") && x.Contains("Quick and sure with percentages."));
            Assert.Contains("Do you want to delete all notifications?", output);
            Assert.Contains("No Records Found", screens.Last());
        }

        // N2: a push tapped when the app is closed (back on the dashboard closes it) starts it, logs in and
        // opens the type's page; back on the dashboard, one tapped while the app runs opens its page
        // too. Neither push names a user assessment, which only A and AE need. Offline, it stops at the login.
        [Fact]
        public void TappedPushOpensItsPageAtStartAndWhileRunning()
        {
            using var s = new PhoneSession();
            s.FirstStart(LoginRavi);
            var output = s.Run("wait 1", "back", "push AC,2,1201,,1,,Your score card is ready", "tap notification", "wait 3", "show", "tap ic_backarrow", "wait 2",
                "push FS,2,1201,1202,1,,Feedback on Retail Maths", "tap notification", "wait 2", "show");
            var screens = output.Split("== ");
            Assert.Contains("* the app has closed", output);
            Assert.Matches(@"\* notification \d+: .* - Your score card is ready", output);
            Assert.Contains(screens, x => x.StartsWith("MyResultsPage") && x.Contains("Retail Maths"));
            Assert.Contains(screens, x => x.StartsWith("FeedbackSuggestionPage") && x.Contains("Work a discount through before you say it."));
            // A push whose assessment id is not a number still starts the app, which opens the type's page.
            var badId = s.Run("wait 1", "back", "push AC,2,12x1,,1,,Your score card is ready", "tap notification", "wait 3", "show");
            Assert.Contains("== MyResultsPage", badId);
            // With the network off, the push starts the closed app on its login, with the stored user, and says why it stays there.
            var offline = s.Run("wait 1", "back", "network off", "push AC,2,1201,,1,,Your score card is ready", "tap notification", "wait 3", "show");
            Assert.Contains("CustomEntry UserName_Port: \"ravi\"", offline);
            Assert.Contains("dialog: GALTETRO / Network Connection Failed", offline);
        }

        // N3 and D1: after login the phone's push token is registered, so the server's feedback reaches
        // the phone as a push that opens the feedback; at logout it is removed. The preferences hold the
        // password only encrypted, and the database file is in the phone's storage.
        [Fact]
        public void DeviceTokenRegisteredAtLoginAndRemovedAtLogout()
        {
            var printed = new StringWriter();
            var console = Console.Out;
            Console.SetOut(TextWriter.Synchronized(printed));
            try
            {
                using var s = new PhoneSession();
                s.FirstStart(LoginRavi);
                var token = Regex.Match(File.ReadAllText(Path.Combine(s.Dir, "shared_prefs", "com.google.android.gms.appid.xml")), "name=\"token\">([^<]+)<").Groups[1].Value;
                var prefs = File.ReadAllText(Path.Combine(s.Dir, "shared_prefs", "MySharedPrefs.xml"));
                Assert.Contains("name=\"Password\"", prefs);
                Assert.DoesNotContain("Ravi2024", prefs);
                Assert.True(File.Exists(Path.Combine(s.Dir, "files", "Documents", "GALTETRO.db3")));

                GiveFeedback(s.Url, "Explain the tax on every price.");
                var push = Regex.Match(printed.ToString(), "to device " + Regex.Escape(token) + ": (FL,.*)").Groups[1].Value;
                Assert.StartsWith("FL,2,1201,1201,1,1201,", push);
                var output = s.Run("wait 1", "push " + push, "tap notification", "wait 2", "show", "tap Back", "wait 1", "tap menu", "tap Log Out", "wait 1", "show");
                Assert.Contains("Explain the tax on every price.", output);
                Assert.Contains("== LoginPage", output.Split("> tap Log Out").Last());

                var before = Regex.Matches(printed.ToString(), "to device " + Regex.Escape(token)).Count;
                GiveFeedback(s.Url, "Again.");
                Assert.Equal(before, Regex.Matches(printed.ToString(), "to device " + Regex.Escape(token)).Count);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>Sara, on the web, gives feedback on ravi's Retail Maths level: the server notifies ravi.</summary>
        static void GiveFeedback(string url, string text)
        {
            using var http = new HttpClient { BaseAddress = new Uri(url) };
            string Post(string name, object args) =>
                http.PostAsync("/api/" + name, new StringContent(JsonSerializer.Serialize(args), Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            var token = JsonDocument.Parse(Post("GetToken", new[] { "sara", "Sara2024", "password" })).RootElement.GetProperty("access_token").GetString();
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            Post("SaveFeedbackLevel", new object[] { new[] { new { LevelId = 1201, FeedBackTypeId = 2, FeedbackDescription = text } }, 2, 1201, 1, 1 });
        }
    }
}
