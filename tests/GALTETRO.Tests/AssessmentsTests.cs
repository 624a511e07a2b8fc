using System.Linq;
using Xunit;

namespace GALTETRO.Tests
{
    /// <summary>Jobs A1-A8: assessments and coaching, taken online and offline, synced to the server.</summary>
    public class AssessmentsTests
    {
        static string[] Login(string user, string password) =>
            new[] { "type UserName_Port " + user, "type Password_Port " + password, "tap button_login_port", "wait 2", "answer OK" }
            .Concat(PhoneSession.DashboardTour(user == "sara" ? 2 : 4)).ToArray();

        static string[] Steps(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        // The part of the output after the last occurrence of an action.
        static string After(string output, string action) => output.Substring(output.LastIndexOf("> " + action));

        static readonly string[] OpenMyAssessments = { "tap My Assessments", "wait 2", "show" };
        static readonly string[] DownloadAndStart = { "tap ic_download_s.png", "wait 1", "show", "answer OK", "tap ic_download_s.png", "wait 1", "show", "answer OK",
            "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 2" };

        // A1, A2, A6, A3, A4: the listing, an attachment downloaded and opened, the questions downloaded (then "already"),
        // every question type with Next's checks and a child question, and the last answer submitted, synced and shown as a result,
        // whose answers show the statement agreed to as Agree and the text written.
        [Fact]
        public void AnExamIsDownloadedTakenThroughEveryQuestionTypeAndSubmittedToItsResult()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"), OpenMyAssessments,
                new[] { "tap ic_attachment_b.png", "wait 1", "tap ic_download_w.png", "wait 1", "show", "answer Cancel", "tap ic_eye.png", "back", "tap ic_backarrow", "wait 1" },
                DownloadAndStart,
                new[] { "show", "tap ic_arrow.png", "show", "answer OK", "check Gold Tea", "check Gold Coffee", "tap ic_arrow.png", "wait 1",
                    "tap True", "tap ic_arrow.png", "wait 1", "show", "tap True", "tap ic_arrow.png", "wait 1",
                    "tap 2", "tap ic_arrow.png", "wait 1", "show", "tap Agree", "tap Disagree #2", "tap ic_arrow.png", "wait 1",
                    "tap ic_arrow.png", "show", "answer OK", "type Editor I greet them and offer help.", "tap ic_arrow.png", "wait 2", "show", "answer OK", "wait 3", "show",
                    "item ListView 1", "wait 4", "tap View Exam", "wait 4", "show" }));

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
            // The agree/disagree question shows its text in the list's header; its second statement is answered by number.
            Assert.Contains("Label: \"Agree or disagree with each statement.\"\n    1. ", After(output, "tap 2"));
            // Marked on the server: 2 + 1 + 1 + 1 + 2 of 7.
            var result = After(output, "wait 3");
            Assert.Contains("== MENU (MyResultsPage)", result);
            Assert.Contains("Label: \"100%\" · Label: \"Product Knowledge\"", result);
            var answers = After(output, "tap View Exam");
            Assert.Contains("Label: \"Every customer is greeted\" · CustomRadioButton: \"Agree\" (o)", answers);
            Assert.Contains("Label: \"Answer : \" · Label: \"I greet them and offer help.\"", answers);
        }

        // A3 save and continue, A8 offline, A5 sync from the card: a downloaded exam is saved and continued, then taken to
        // its end with the network off (kept on the phone as completed, 0 % synced); with the network back its card's sync
        // sends it, and the server's list no longer offers it. Then the timed exam runs out.
        [Fact]
        public void AnExamTakenOfflineIsSyncedFromItsCardAndATimedExamRunsOut()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"), OpenMyAssessments,
                new[] { "tap ic_download_s.png", "wait 1", "answer OK", "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 2",
                    "check Gold Tea", "check Gold Coffee", "tap Save", "wait 2", "tap In progress", "wait 2", "show",
                    "network off", "wait 1", "tap ic_play_b.png", "wait 2", "answer OK", "show",
                    "tap False", "tap ic_arrow.png", "wait 1", "tap 2", "tap ic_arrow.png", "wait 1", "show", "tap Agree", "tap Disagree #2", "tap ic_arrow.png", "wait 1",
                    "type Editor Offline answer.", "tap ic_arrow.png", "wait 2", "answer OK", "wait 1", "tap In progress", "wait 2", "show",
                    "network on", "wait 2", "tap menu_databasesync.png", "wait 3", "tap Open", "wait 2", "tap In progress", "wait 2", "show",
                    "tap Open", "wait 2", "show", "tap ic_download_s.png", "wait 1", "answer OK", "tap ic_play_b.png", "wait 1", "tap Start Assessment",
                    "wait 22", "show", "answer OK", "wait 2", "tap In progress", "wait 2", "show" }));

            var saved = After(output, "tap Save").Substring(0, After(output, "tap Save").IndexOf("> network off"));
            Assert.Contains("Label: \"In progress\" · Label: \"16 %\" · Label: \"Product Knowledge\"", saved);
            // Continued at question 2, offline.
            var continued = After(output, "tap False");
            Assert.Contains("Label: \"2\"", output.Substring(output.IndexOf("> network off"), output.IndexOf("> tap False") - output.IndexOf("> network off")));
            var offline = After(output, "network on");
            Assert.Contains("Label: \"Completed\" · Label: \"0 %\" · Label: \"Product Knowledge\"", continued.Substring(0, continued.IndexOf("> network on")));
            var synced = offline.Substring(0, offline.IndexOf("> tap Open", offline.IndexOf("> tap In progress")));
            Assert.Contains("No Records Found", synced);
            var open = After(output, "wait 22");
            Assert.Contains("Your examination time finished", open);
            Assert.Contains("Label: \"Safety Quiz\"", After(output, "tap Open"));
        }

        // A7: the assessment dashboard counts the user's exams by status from the server, per category (enhancements: one
        // being rated, one rated), and a tile drills down to its list (Not attended -> the results' not attended tab).
        [Fact]
        public void TheAssessmentDashboardCountsByStatusAndATileDrillsDown()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"),
                new[] { "tap Dashboard", "wait 2", "show", "tap Coachingtxt", "wait 2", "show", "tap PerformanceEnhancementtxt", "wait 2", "show",
                    "tap Assessmenttxt", "wait 2", "item Dashboard 5", "wait 3", "show" }));

            var mine = After(output, "tap Dashboard");
            Assert.Contains("1. SKCanvasView · Label: \"Assigned Assessments\"", mine);
            Assert.Contains("Label: \"In progress\" · Label: \"0\"", mine);
            Assert.Contains("Label: \"Not Attended\" · Label: \"1\"", mine);
            var coaching = After(output, "tap Coachingtxt");
            Assert.Contains("Label CategoryHeader: \"MY EVALUATION\"", coaching);
            Assert.Contains("Label: \"Not Attended\" · Label: \"0\"", coaching);
            var enhancement = After(output, "tap PerformanceEnhancementtxt");
            Assert.Contains("Label: \"Evaluating\" · Label: \"1\"", enhancement);
            Assert.Contains("Label: \"Evaluated\" · Label: \"1\"", enhancement);
            var drilled = After(output, "item Dashboard 5");
            Assert.Contains("== MENU (MyResultsPage)", drilled);
            Assert.Contains("\"Compliance Basics\"", drilled);
        }

        // A5 background sync: an exam completed offline goes with SyncFullAssessmentToServer when the menu's Synchronize
        // Data starts DataSyncService, and the server's marks show in the results.
        [Fact]
        public void TheBackgroundSyncSendsAnExamCompletedOffline()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"), OpenMyAssessments,
                new[] { "tap ic_download_s.png", "wait 1", "answer OK", "network off", "wait 1", "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 1", "answer OK",
                    "check Gold Tea", "check Gold Coffee", "tap ic_arrow.png", "wait 1", "tap False", "tap ic_arrow.png", "wait 1", "tap 2", "tap ic_arrow.png", "wait 1",
                    "tap Agree", "tap ic_arrow.png", "wait 1", "type Editor Offline answer.", "tap ic_arrow.png", "wait 2", "answer OK", "wait 1", "tap ic_backarrow", "wait 1",
                    "network on", "wait 2", "tap menu", "tap Synchronize Data", "wait 4", "tap Exam Results", "wait 3", "show" }));

            Assert.Contains("service DataSyncService started", output);
            // 2 + 0 + 1 + 1 of 6: the wrong true or false answer opens no child question.
            Assert.Contains("Label: \"67%\" · Label: \"Product Knowledge\"", After(output, "tap Exam Results"));
        }

        // A1 team coaching (V): the supervisor's Team Evaluation tab lists each team member's coaching; she takes one for
        // Ravi and, submitted, it opens the coaching results.
        [Fact]
        public void TheSupervisorTakesATeamMembersCoaching()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("sara", "Sara2024"),
                new[] { "tap --select--", "answer North", "wait 3", "tap My Assessments", "wait 2", "tap Team Evaluation", "wait 2", "show",
                    "tap ic_download_s.png", "wait 1", "answer OK", "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 2",
                    "tap Agree", "tap ic_arrow.png", "wait 1", "tap Agree", "tap ic_arrow.png", "wait 1", "type Editor Good visit.", "tap ic_arrow.png", "wait 2", "show",
                    "answer OK", "wait 3", "show" }));

            var team = After(output, "tap Team Evaluation");
            Assert.Contains("Label: \"Store Visit Coaching\"", team);
            Assert.Contains("Label: \"Nair, Ravi\"", team);
            Assert.Contains("Label: \"Berg, Mia\"", team);
            Assert.Contains("Assessment submitted successfully", output);
            Assert.Contains("== MENU (EvaluationResultsPage)", After(output, "wait 3"));
        }

        // Save and exit on a fill in the blank question left blank stores that question (not the first one), so the exam
        // continues with the next question.
        [Fact]
        public void SavingABlankFillInTheBlankQuestionContinuesWithTheNextQuestion()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"), OpenMyAssessments, DownloadAndStart,
                new[] { "check Gold Tea", "check Gold Coffee", "tap ic_arrow.png", "wait 1", "tap True", "tap ic_arrow.png", "wait 1", "tap True", "tap ic_arrow.png", "wait 1",
                    "tap Save", "wait 2", "tap In progress", "wait 2", "tap ic_play_b.png", "wait 2", "show" }));

            var continued = After(output, "tap ic_play_b.png");
            Assert.Contains("Label: \"5\"", continued);
            Assert.Contains("Label ChoiceAgree: \"Every customer is greeted\"", continued);
        }

        // The team dashboard before an assessment is picked shows the default tiles; their Not attended tile carries the
        // not attended code (6), not the Assigned one (5, which opens nothing), so it drills down to the team's results.
        [Fact]
        public void TheDefaultNotAttendedTileDrillsDown()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("sara", "Sara2024"),
                new[] { "tap --select--", "answer North", "wait 3", "tap Dashboard", "wait 2", "tap TEAM ASSESSMENT", "wait 2", "show", "item Dashboard 5", "wait 3", "show" }));

            Assert.Contains("5. SKCanvasView · Label: \"Not Attended\" · Label: \"0\"", After(output, "tap TEAM ASSESSMENT"));
            Assert.Contains("== MENU (MyResultsPage)", After(output, "item Dashboard 5"));
        }
    }
}
