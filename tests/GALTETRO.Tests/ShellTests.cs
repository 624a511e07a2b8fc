using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xunit;

namespace GALTETRO.Tests
{
    /// <summary>S2-S11: service address, logging in (online, offline, auto), forgot and change password, menu, dashboard, profile, team users, suggestions.</summary>
    public class ShellTests
    {
        static string[] Login(string user, string password) =>
            new[] { "type User Name " + user, "type Password " + password, "tap Login", "wait 2" };

        /// <summary>The dashboard's quick tour of a first login: sara's (no market chosen) and the others'.</summary>
        static readonly string[] SaraTour = PhoneSession.DashboardTour(2), CloseTour = PhoneSession.DashboardTour(4);

        /// <summary>Back on the login page in the same run, its quick tour comes again after a second.</summary>
        static readonly string[] CloseLoginTour = new[] { "wait 1.5" }.Concat(PhoneSession.LoginTour).ToArray();

        static string[] Steps(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

        /// <summary>The output from the given action on.</summary>
        static string After(string output, string action) => output.Substring(output.IndexOf("> " + action + "\n", StringComparison.Ordinal));

        // S3: a stored user logs in and reaches Home; a locked and an inactive user get the app's
        // alerts, and wrong passwords lock the account once the allowed attempts are used up.
        [Fact]
        public void LoginReachesHomeAndRefusesLockedInactiveAndWrongPasswords()
        {
            using var s = new PhoneSession();
            var screens = s.FirstStart(Steps(
                Login("kim", "Kim2024"), "show", "answer OK",
                Login("tom", "Tom2024"), "show", "answer OK",
                Login("ravi", "wrong1"), "answer OK", Login("ravi", "wrong2"), "answer OK", Login("ravi", "wrong3"), "show", "answer OK",
                Login("ravi", "Ravi2024"), "show", "answer OK",
                Login("sara", "Sara2024"), "show")).Split("> show");
            Assert.Contains("dialog: GALTETRO / Your account has been locked", screens[1]);
            Assert.Contains("dialog: GALTETRO / Account Inactive", screens[2]);
            Assert.Contains("dialog: GALTETRO / Reached maximum login attempts", screens[3]);
            Assert.Contains("dialog: GALTETRO / Your account has been locked", screens[4]);
            Assert.Contains("== MENU (DashboardPage) ==", screens[5]);
            Assert.Contains("Label: \"sara\"", screens[5]);
        }

        // S4 and Logout: a user stored by an online login logs in again with the network off (a
        // wrong password and a user never stored refused), and the next start, still offline, logs in by itself.
        [Fact]
        public void StoredUserLogsInOfflineAfterLogoutAndThenAutomatically()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("sara", "Sara2024"), SaraTour, "tap menu", "tap Log Out", "show", CloseLoginTour,
                "network off", Login("ravi", "Ravi2024"), "show", "answer OK",
                Login("sara", "Sara2025"), "show", "answer OK",
                Login("sara", "Sara2024"), "show"));
            var screens = output.Split("> show");
            Assert.Contains("== LoginPage (LoginPage) ==", screens[1]);
            Assert.DoesNotContain("DashboardPage", screens[2]);
            Assert.Contains("dialog: GALTETRO / ", screens[2]);
            Assert.DoesNotContain("DashboardPage", screens[3]);
            Assert.Contains("== MENU (DashboardPage) ==", screens[4]);
            var again = s.Run("show");
            Assert.Contains("== MENU (DashboardPage) ==", again);
            Assert.Contains("Label: \"sara\"", again);
        }

        // S2: Settings saves an address only when its World answers, then clears and returns to
        // login, and the next login goes to that server (the first one has locked sara, the other not).
        [Fact]
        public void SettingsStoresAnAddressThatAnswers()
        {
            using var s = new PhoneSession();
            using var other = new PhoneSession();
            using (var http = new HttpClient())
                http.PostAsync(s.Url + "/api/UpdateLockStatus", new StringContent("[\"sara\"]", Encoding.UTF8, "application/json")).Wait();
            var screens = s.FirstStart(Steps(Login("ravi", "Ravi2024"), CloseTour, "tap menu", "tap Settings",
                "type Service Url http://127.0.0.1:9", "tap actionbar_save.png", "show", "answer OK",
                "type Service Url " + other.Url + "/", "tap actionbar_save.png", "show", "answer OK", "show",
                Login("sara", "Sara2024"), "show")).Split("> show");
            Assert.Contains("dialog: GALTETRO / Connection refused", screens[1]);
            Assert.Contains("dialog: GALTETRO / URL Configured Successfully", screens[2]);
            Assert.Contains("== LoginPage (LoginPage) ==", screens[3]);
            Assert.DoesNotContain("\"ravi\"", screens[3]);
            Assert.Contains("== MENU (DashboardPage) ==", screens[4]);
        }

        // S5: an empty e-mail is refused (and the popup cleared), and a wrong one; a last known
        // password gets a new system password, after which the old one no longer logs in.
        [Fact]
        public void ForgotPasswordChecksTheAnswerAndReplacesThePassword()
        {
            using var s = new PhoneSession();
            var screens = s.FirstStart(Steps("tap Forgot Password", "type User Name ravi", "tap Request", "show", "answer OK",
                "type User Name ravi", "type Email nobody@example.com", "tap Request", "show", "answer OK",
                "tap Last 3 passwords", "type Last 3 passwords Ravi2023", "tap Request", "show", "answer Login",
                Login("ravi", "Ravi2024"), "show")).Split("> show");
            Assert.Contains("dialog: GALTETRO / Enter the following fields: Email [OK]", screens[1]);
            Assert.Contains("dialog: GALTETRO / The e-mail does not match the user", screens[2]);
            Assert.Contains("dialog: GALTETRO / System generated password", screens[3]);
            Assert.Contains("dialog: GALTETRO / Invalid user name or password", screens[4]);
        }

        // S6: an expired password must be changed: the rules and the password history are checked,
        // then the new password logs in.
        [Fact]
        public void ExpiredPasswordIsChangedUnderTheRules()
        {
            using var s = new PhoneSession();
            var screens = s.FirstStart(Steps(Login("mia", "Mia2024"), "show", "answer OK",
                "type New Password abc", "type Confirm Password abc", "tap Change", "show", "answer OK",
                "type New Password Mia2024", "type Confirm Password Mia2024", "tap Change", "show", "answer OK",
                "type New Password Mia2025x", "type Confirm Password Mia2025x", "tap Change", "show", "answer OK", CloseLoginTour,
                Login("mia", "Mia2025x"), "show")).Split("> show");
            Assert.Contains("dialog: GALTETRO / Your password has expired", screens[1]);
            Assert.Contains("dialog: GALTETRO / New password must contain at least '6' characters", screens[2]);
            Assert.Contains("dialog: GALTETRO / New password invalid: it has been used earlier", screens[3]);
            Assert.Contains("dialog: GALTETRO / Password Successfully Changed", screens[4]);
            Assert.Contains("== MENU (DashboardPage) ==", screens[5]);
        }

        // S7 and S11: the menu shows the items of the user's privileges, Synchronize starts the sync
        // service (its page name was compared in another case) and, once it ends, the item's icon is
        // no longer the syncing one, the language changes the texts, a suggestion is refused empty
        // and sent with subject and text; a trainer's menu has no assessment items and opens Change
        // Password under its own heading.
        [Fact]
        public void MenuFollowsPrivilegesSyncsChangesLanguageAndSendsASuggestion()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("sara", "Sara2024"), SaraTour, "tap menu", "show",
                "tap Synchronize Data", "tap menu_databasesync.png", "tap Language", "answer French", "show",
                "tap Suggestions", "tap Submit", "show", "answer OK",
                "type Subject Shelf labels", "type Suggestions Print the labels larger.", "tap Submit", "show", "answer OK",
                "tap menu", "tap Déconnexion", CloseLoginTour, Login("lee", "Lee2024"), "answer Yes", CloseTour, "tap menu", "show",
                "tap Change Password", "wait 1", "show"));
            var screens = output.Split("> show");
            Assert.Contains("1. Label: \"My Assessments\"", screens[1]);
            Assert.Contains("4. Label: \"My Profile\"", screens[1]);
            Assert.StartsWith("> tap Synchronize Data\n* service DataSyncService started", After(output, "tap Synchronize Data"));
            Assert.StartsWith("> tap menu_databasesync.png\n* service DataSyncService started", After(output, "tap menu_databasesync.png"));
            Assert.Contains("9. Label: \"Déconnexion\"", screens[2]);
            Assert.Contains("dialog: GALTETRO / Enter the following fields: \n •  Subject\n •  Suggestions", screens[3]);
            Assert.Contains("dialog: GALTETRO / Suggestion submitted successfully", screens[4]);
            Assert.Contains("Label: \"Chen, Lee\"", screens[5]);
            Assert.DoesNotContain("My Assessments", screens[5]);
            Assert.Contains("Label: \"Log Out\"", screens[5]);
            Assert.Contains("Grid Grd_ChangePassword\n    Label: \"Change Password\"", screens[6]);
        }

        // S8 and S10: the inbox badge counts the unread notifications; with no market chosen the
        // team asks for one; a chosen market gives the tiles, which open their pages (the market
        // change once left the tiles' market at none), and the team of that market, whose member
        // opens the reports page. The quick tour is shown once.
        [Fact]
        public void DashboardMarketChangeOpensTilesAndTheMarketsTeam()
        {
            using var s = new PhoneSession();
            var screens = s.FirstStart(Steps(Login("sara", "Sara2024"), "show", SaraTour, "tap ic_team.png", "show", "answer Close",
                "tap --select--", "show", "answer South", "tap ic_team.png", "show", "tap ic_backarrow",
                "tap South", "answer North", "show", "tap ic_team.png", "show", "item ListView 2", "show", "tap ic_backarrow", "tap ic_backarrow",
                "tap Exam Results", "show")).Split("> show");
            Assert.Contains("Label taplayout: \"Tap to continue\"", screens[1]);
            Assert.Matches("Label Language: \"en\" \\[tap\\]\n    Grid \\[tap\\]\n      Label: \"[1-9][0-9]*\"", screens[1]);
            Assert.Contains("dialog: GALTETRO / Please Select Market", screens[2]);
            Assert.Contains("dialog: Market [--select--] [North] [South] [Cancel]", screens[3]);
            Assert.Contains("ListView: list (1 items)\n    1. Label: \"H\" · Label: \"Hale, Tom\"", screens[4]);
            Assert.Contains("Label: \"Performance Enhancement\"", screens[5]);
            Assert.Contains("Label: \"Mandatory Training\"", screens[5]);
            Assert.Contains("2. Label: \"B\" · Label: \"Berg, Mia\"", screens[6]);
            Assert.Contains("(ReportsPage) ==", screens[7]);
            Assert.Contains("Label: \"Berg, Mia\"", screens[7]);
            Assert.Contains("(MyResultsPage) ==", screens[8]);
            var again = s.Run("show");
            Assert.Contains("== MENU (DashboardPage) ==", again);
            Assert.DoesNotContain("Tap to continue", again);
        }

        // S9: the profile shows the stored user; a photo from the gallery goes to the server and
        // becomes the avatar in the menu.
        [Fact]
        public void ProfilePhotoChangesTheMenuAvatar()
        {
            using var s = new PhoneSession();
            var photo = Path.Combine(s.Dir, "..", Path.GetFileName(s.Dir) + ".jpg");
            File.WriteAllBytes(photo, Convert.FromBase64String(TinyJpeg));
            try
            {
                var screens = s.FirstStart(Steps(Login("ravi", "Ravi2024"), CloseTour, "tap menu", "show", "tap My Profile", "show",
                    "photo " + photo, "tap ic_camera.png", "answer Pick Photo", "show", "answer OK", "tap ic_back.png", "tap menu", "show")).Split("> show");
                Assert.DoesNotContain("picture (", screens[1]);
                Assert.Contains("== StaffDetailsPage (StaffDetailsPage) ==", screens[2]);
                Assert.Contains("Label: \"7 Mill Lane\"\n  Label: \"ravi@example.com\"\n  Label: \"5550102\"", screens[2]);
                Assert.Contains("dialog: GALTETRO / Profile Picture Changed", screens[3]);
                Assert.Contains("CircleImage: picture (", screens[4]);
            }
            finally { File.Delete(photo); }
        }

        /// <summary>A 1x1 grey JPEG.</summary>
        const string TinyJpeg = "/9j/4AAQSkZJRgABAQEASABIAAD/2wBDAP//////////////////////////////////////////////////////////////////////////////////////wgALCAABAAEBAREA/8QAFBABAAAAAAAAAAAAAAAAAAAAAP/aAAgBAQABPxA=";
    }
}
