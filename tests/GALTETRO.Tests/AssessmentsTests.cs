using System.Linq;
using Xunit;

namespace GALTETRO.Tests
{
    /// <summary>Jobs A1-A8: assessments and coaching, taken online and offline, synced to the server.</summary>
    public class AssessmentsTests
    {
        static string[] Login(string user, string password) =>
            new[] { "type UserName_Port " + user, "type Password_Port " + password, "tap button_login_port", "wait 2", "answer OK" };

        static string[] Steps(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        // The part of the output after the last occurrence of an action.
        static string After(string output, string action) => output.Substring(output.LastIndexOf("> " + action));

        static readonly string[] OpenMyAssessments = { "tap My Assessments", "wait 2", "show" };
        static readonly string[] DownloadAndStart = { "tap ic_download_s.png", "wait 1", "show", "answer OK", "tap ic_download_s.png", "wait 1", "show", "answer OK",
            "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 2" };

        // A1, A2, A6, A3, A4: the listing, an attachment downloaded and opened, the questions downloaded (then "already"),
        // every question type with Next's checks and a child question, and the last answer submitted, synced and shown as a result.
        [Fact]
        public void AnExamIsDownloadedTakenThroughEveryQuestionTypeAndSubmittedToItsResult()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"), OpenMyAssessments,
                new[] { "tap ic_attachment_b.png", "wait 1", "tap ic_download_w.png", "wait 1", "show", "answer Cancel", "tap ic_eye.png", "tap ic_backarrow", "wait 1" },
                DownloadAndStart,
                new[] { "show", "tap ic_arrow.png", "show", "answer OK", "check Gold Tea", "check Gold Coffee", "tap ic_arrow.png", "wait 1",
                    "tap True", "tap ic_arrow.png", "wait 1", "show", "tap True", "tap ic_arrow.png", "wait 1",
                    "tap 2", "tap ic_arrow.png", "wait 1", "tap Agree", "tap ic_arrow.png", "wait 1",
                    "tap ic_arrow.png", "show", "answer OK", "type Editor I greet them and offer help.", "tap ic_arrow.png", "wait 2", "show", "answer OK", "wait 3", "show" }));

            var listing = After(output, "tap My Assessments");
            Assert.Contains("\"Product Knowledge\"", listing);
            Assert.Contains("\"Safety Quiz\"", listing);
            Assert.DoesNotContain("\"Compliance Basics\"", listing.Substring(0, listing.IndexOf("> tap ic_attachment")));
            Assert.Contains("Label: \"Product guide.txt\"", output);
            Assert.Contains("Attachment downloaded successfully", output);
            Assert.Contains("another app opens content://com.galtetro.droid.fileprovider/files/product-guide.txt", output);
            Assert.Contains("You have successfully downloaded the assessment", output);
            Assert.Contains("You have already downloaded the assessment", output);
            Assert.Contains("Please select a choice", output);
            // True on question 2 opens its child question as question 3.
            var child = output.Substring(output.IndexOf("> tap True"));
            Assert.Contains("Label: \"3\"", child.Substring(0, child.IndexOf("> tap True", 5)));
            Assert.Contains("Feedback should not be empty", output);
            Assert.Contains("Assessment submitted successfully", output);
            // Marked on the server: 2 + 1 + 1 + 1 + 1 of 7 (one agree statement of two answered).
            var result = After(output, "wait 3");
            Assert.Contains("== MENU (MyResultsPage)", result);
            Assert.Contains("Label: \"86%\" · Label: \"Product Knowledge\"", result);
        }
    }
}
