using System.Linq;
using Xunit;

namespace GALTETRO.Tests
{
    /// <summary>K1-K3: my learning, a course's documents, certificates.</summary>
    public class LearningTests
    {
        static string[] Login(string user, string password, bool market = false) =>
            new[] { "type UserName_Port " + user, "type Password_Port " + password, "tap button_login_port", "wait 3", "answer OK",
                     }
            .Concat(PhoneSession.DashboardTour(market ? 2 : 4))
            .Concat(market ? new[] { "tap --select--", "answer North", "wait 1" } : new string[0]).ToArray();

        static string[] Screens(PhoneSession s, params string[] actions) => s.FirstStart(actions).Split("> show");

        // K1: the dashboard and My learning show the three kinds with the progress the server
        // stores (only the user's courses of active document types); search; View all; the filter
        // popup lists the hashtags at once and narrows the courses by document type. A file the
        // server no longer has is reported. Coming back from a course chosen in the filter, the
        // hashtags are that course's: the app once sent the document-type id in place of the course id.
        [Fact]
        public void MyLearningShowsTheKindsSearchViewAllAndTheFilter()
        {
            using var s = new PhoneSession();
            var screens = Screens(s, Login("ravi", "Ravi2024").Concat(new[] {
                "wait 1", "show", "tap My Learning", "wait 1", "tap ic_filter", "show", "tap Cancel",
                "type Sales Training range", "wait 1", "show",
                "tap View All", "wait 1", "show",
                "item CollectionView 1", "wait 1", "item ListView 2", "wait 1", "show", "answer OK",
                "tap ic_backarrow", "tap ic_backarrow",
                "tap ic_filter", "wait 1", "pick Document Type 0", "wait 1", "show",
                "pick Learning Curriculum 0", "tap Search", "item CollectionView 1", "wait 1", "show",
                "tap ic_backarrow", "tap ic_filter", "wait 1", "show" }).ToArray());
            Assert.Contains("CollectionView Popular: list (1 items)\n        1. SKCanvasView · Label: \"Handling Objections\" · ProgressTile: 50 % · Label: \"50 %\"", screens[1]);
            foreach (var text in new[] { "Mandatory Training", "Store Safety Basics", "Recommended Training", "Product Range 2026", "Popular Training", "Label: \"50 %\"" })
                Assert.Contains(text, screens[2]);
            Assert.DoesNotContain("Coaching Your Team", screens[2]);
            Assert.DoesNotContain("Old Price Lists", screens[2]);
            Assert.Contains("(title \"Hashtag\") items: 0:#safety | 1:#products | 2:#sales | 3:#objections\n", screens[2]);
            Assert.Contains("Product Range 2026", screens[3]);
            Assert.DoesNotContain("Store Safety Basics", screens[3]);
            Assert.Contains("Label: \"Recommended Training\"\n  CollectionView: list (1 items)\n    1. Label: \"Product Range 2026\"", screens[4]);
            Assert.Contains("dialog: GALTETRO / Please verify the path", screens[5]);
            Assert.Contains("(title \"Learning Curriculum\") items: 0:Store Safety Basics | 1:Product Range 2026\n", screens[6]);
            Assert.Contains("== My Learnings (MyDocumentsPage) ==\n", screens[7]);
            Assert.Contains("ListView: list (3 items)", screens[7]);
            Assert.Contains("(title \"Hashtag\") items: 0:#safety\n", screens[8]);
        }

        // K2: a link opens in the browser; each file is downloaded into the phone's storage and
        // opened, and the progress the server stores moves the course to 50 % and 100 %, which
        // makes its certificate available; back from the other app, the next file opens in the same
        // visit. Offline the documents come from SQLite and the stored file opens, from View All too;
        // before any were stored, an offline tap on a course says the network failed, and a tap once
        // it is back opens it.
        [Fact]
        public void OpeningEveryFileCompletesTheCourseAndItsDocumentsStayOffline()
        {
            using var s = new PhoneSession();
            var screens = Screens(s, Login("ravi", "Ravi2024").Concat(new[] {
                "tap My Learning", "wait 1", "network off", "item CollectionView 1", "wait 1", "answer OK", "network on", "item CollectionView 1", "wait 1", "show",
                "item ListView 3", "back",
                "tap ic_download.png", "answer OK", "wait 1", "back", "show",
                "item ListView 2", "answer OK", "wait 1", "back", "show",
                "tap ic_backarrow", "wait 1", "show",
                "item CollectionView 1", "wait 1", "show",
                "network off", "tap ic_backarrow", "item CollectionView 1", "wait 1", "show",
                "item ListView 2", "wait 1", "back", "tap ic_backarrow", "wait 1",
                "network on", "tap View All", "wait 1", "network off", "item CollectionView 1", "wait 1", "show" }).ToArray());
            Assert.Contains("Label: \"0 %  Completed\"", screens[1]);
            Assert.DoesNotContain("View Certificate", screens[1]);
            Assert.Contains("another app opens https://learning.example.com/safety-video", screens[1]);
            Assert.Contains("another app opens content://com.galtetro.droid.fileprovider/files/safety-basics.pdf (application/pdf)", screens[1]);
            Assert.Contains("Label: \"50 %  Completed\"", screens[2]);
            Assert.Contains("another app opens content://com.galtetro.droid.fileprovider/files/fire-drill.txt (text/plain)", screens[2]);
            Assert.Contains("Label: \"100 %  Completed\"", screens[3]);
            Assert.Contains("1. SKCanvasView · Label: \"Store Safety Basics\" · ProgressTile: 100 % · Label: \"100 %\"", screens[4]);
            Assert.Contains("Label: \"View Certificate\"", screens[5]);
            Assert.Contains("ListView: list (3 items)\n    1. Label: \"safety-basics.pdf\"", screens[6]);
            Assert.Contains("another app opens content://com.galtetro.droid.fileprovider/files/fire-drill.txt (text/plain)", screens[6]);
            Assert.Contains("(MyDocumentsPage)", screens[7]);
        }

        // K3: a completed course's certificate from the dashboard tile: shown, downloaded and
        // opened, e-mailed.
        [Fact]
        public void CertificateIsShownDownloadedAndMailed()
        {
            using var s = new PhoneSession();
            var screens = Screens(s, Login("sara", "Sara2024", true).Concat(new[] {
                "item Mandatory 1", "tap View Certificate", "wait 1", "show",
                "tap Downloads", "wait 1", "back", "show", "answer OK",
                "tap View Certificate", "tap Email", "wait 1", "show" }).ToArray());
            Assert.Contains("== MENU (CertificatePage) ==", screens[1]);
            Assert.Matches("WebView webView: \\(html, [1-9][0-9]+ chars\\)", screens[1]);
            Assert.Contains("another app opens content://com.galtetro.droid.fileprovider/files/Store%20Safety%20Basics", screens[1]);
            Assert.Contains("dialog: GALTETRO / Document downloaded successfully", screens[2]);
            Assert.Contains("dialog: GALTETRO / Email Triggered", screens[3]);
        }
    }
}
