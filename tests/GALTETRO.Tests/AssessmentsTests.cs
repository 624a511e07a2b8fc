using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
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

        // The part of the output from the first occurrence of an action to the next occurrence of another.
        static string Between(string output, string from, string to)
        {
            int start = output.IndexOf("> " + from);
            return output.Substring(start, output.IndexOf("> " + to, start) - start);
        }

        // The answer rows that reached the server with a sync call: its first argument, one answer or a list.
        static List<JsonNode> Sent(PhoneSession s, string method) =>
            s.Received.Where(r => r.Path == "/api/" + method).Select(r => JsonNode.Parse(r.Body)[0]).SelectMany(a => a is JsonArray rows ? rows.ToList() : new List<JsonNode> { a }).ToList();

        // Product Knowledge's rows, taken offline, keep ravi's exam (1001) and each question's section as downloaded.
        static void AssertExamAndSection(List<JsonNode> rows)
        {
            Assert.NotEmpty(rows);
            Assert.All(rows, r => Assert.Equal((1001, new[] { 1001, 1002, 1006 }.Contains((int)r["QuestionBankId"]) ? "Products" : "Customers"),
                ((int)r["AssessmentScheduleExamId"], (string)r["Section"])));
        }

        static readonly string[] OpenMyAssessments = { "tap My Assessments", "wait 2", "show" };
        static readonly string[] DownloadAndStart = { "tap ic_download_s.png", "wait 1", "show", "answer OK", "tap ic_download_s.png", "wait 1", "show", "answer OK",
            "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 2" };

        // A1, A2, A6, A3, A4: the listing, an attachment downloaded and opened, the questions downloaded (then "already"),
        // every question type in the regional language with Next's checks and a child question, and the last answer
        // submitted, synced and shown as a result, whose answers show the statement agreed to as Agree and the text written.
        [Fact]
        public void AnExamIsDownloadedTakenThroughEveryQuestionTypeAndSubmittedToItsResult()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"), OpenMyAssessments,
                new[] { "tap ic_attachment_b.png", "wait 1", "tap ic_download_w.png", "wait 1", "show", "answer Cancel", "tap ic_eye.png", "back", "tap ic_backarrow", "wait 1" },
                // The regional language chosen on the start popup.
                DownloadAndStart.Take(10).Append("pick languagepicker 1").Concat(DownloadAndStart.Skip(10)).ToArray(),
                new[] { "show", "tap ic_arrow.png", "show", "answer OK", "check Gold Tea", "check Gold Coffee", "tap ic_arrow.png", "wait 1",
                    "tap Vrai", "tap ic_arrow.png", "wait 1", "show", "tap True", "tap ic_arrow.png", "wait 1",
                    "tap 2", "tap ic_arrow.png", "wait 1", "show", "tap Disagree", "tap Agree", "tap Disagree #2", "tap ic_arrow.png", "wait 1",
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
            // True (shown as the regional "Vrai") on question 2 opens its child question as question 3.
            var child = output.Substring(output.IndexOf("> tap Vrai"));
            Assert.Contains("Label: \"3\"", child.Substring(0, child.IndexOf("> tap True")));
            Assert.Contains("Feedback should not be empty", output);
            Assert.Contains("Assessment submitted successfully", output);
            // The agree/disagree question shows its text in the list's header; its second statement is answered by number;
            // the first, answered Disagree and then Agree, is stored as Agree.
            Assert.Contains("Label: \"Agree or disagree with each statement.\"\n    1. ", After(output, "tap 2"));
            // Marked on the server: 2 + 1 + 1 + 1 + 2 of 7.
            var result = After(output, "wait 3");
            Assert.Contains("== MENU (MyResultsPage)", result);
            Assert.Contains("Label: \"100%\" · Label: \"Product Knowledge\"", result);
            var answers = After(output, "tap View Exam");
            Assert.Contains("Label: \"Every customer is greeted\" · CustomRadioButton: \"Agree\" (o)", answers);
            Assert.Contains("Label: \"Answer : \" · Label: \"I greet them and offer help.\"", answers);
        }

        // A3 save and continue, A8 offline, A5 sync from the card: a downloaded exam is saved after a wrong true or false
        // answer and continued (at the next question, not the hidden child), then taken to its end with the network off
        // (kept on the phone as completed, 0 % synced); with the network back its card's sync sends it with its exam and
        // sections, and the server's list no longer offers it. Then the timed exam, saved and continued, runs out with one
        // alert, and the background sync sends it.
        [Fact]
        public void AnExamTakenOfflineIsSyncedFromItsCardAndATimedExamRunsOut()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"), OpenMyAssessments,
                new[] { "tap ic_download_s.png", "wait 1", "answer OK", "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 2",
                    "check Gold Tea", "check Gold Coffee", "tap ic_arrow.png", "wait 1", "tap False", "tap Save", "wait 2", "tap In progress", "wait 2", "show",
                    "network off", "wait 1", "tap ic_play_b.png", "wait 2", "answer OK", "show",
                    "tap 2", "tap ic_arrow.png", "wait 1", "tap Agree", "tap Disagree #2", "tap ic_arrow.png", "wait 1",
                    "type Editor Offline answer.", "tap ic_arrow.png", "wait 2", "answer OK", "wait 1", "tap In progress", "wait 2", "show",
                    "network on", "wait 2", "tap menu_databasesync.png", "wait 3", "tap Open", "wait 2", "tap In progress", "wait 2", "show",
                    "tap Open", "wait 2", "show", "tap ic_download_s.png", "wait 1", "answer OK", "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 1",
                    "tap True", "tap Save", "wait 2", "tap In progress", "wait 2", "tap ic_play_b.png", "wait 22", "show", "answer OK", "wait 2", "tap In progress", "wait 2", "show",
                    "tap ic_backarrow", "wait 1", "tap menu", "tap Synchronize Data", "wait 4" }));

            Assert.Contains("Label: \"In progress\" · Label: \"33 %\" · Label: \"Product Knowledge\"", Between(output, "tap Save", "network off"));
            // Continued offline at question 3, the fill in the blank one: the child of question 2 stays hidden.
            var continued = Between(output, "network off", "tap 2");
            Assert.Contains("Label: \"3\"", continued);
            Assert.Contains("ChoiceRadiofillinblanks", continued);
            var offline = After(output, "network on");
            Assert.Contains("Label: \"Completed\" · Label: \"0 %\" · Label: \"Product Knowledge\"", Between(output, "tap 2", "network on"));
            var synced = offline.Substring(0, offline.IndexOf("> tap Open", offline.IndexOf("> tap In progress")));
            Assert.Contains("No Records Found", synced);
            AssertExamAndSection(Sent(s, "SyncAssessmentToServer"));
            // One time-out alert: the page model left with Save no longer answers.
            var open = After(output, "wait 22");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(open, "Your examination time finished"));
            Assert.Contains("Label: \"Safety Quiz\"", After(output, "tap Open"));
            // The background sync sends the timed-out exam (1002) as completed, with its section.
            var full = s.Received.Where(r => r.Path == "/api/SyncFullAssessmentToServer").Select(r => JsonNode.Parse(r.Body)).Single();
            Assert.Equal((1, 1002), ((int)full[7], (int)full[8]));
            Assert.All(full[0].AsArray(), r => Assert.Equal((1002, "Safety rules"), ((int)r["AssessmentScheduleExamId"], (string)r["Section"])));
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
            AssertExamAndSection(Sent(s, "SyncFullAssessmentToServer"));
        }

        // A1 team coaching (V): the supervisor's Team Evaluation tab lists each team member's coaching; she takes one for
        // Ravi ("Not applicable" on the first statement, once unchecked again) and, submitted, it opens the coaching results.
        [Fact]
        public void TheSupervisorTakesATeamMembersCoaching()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("sara", "Sara2024"),
                new[] { "tap --select--", "answer North", "wait 3", "tap My Assessments", "wait 2", "tap Team Evaluation", "wait 2", "show",
                    "tap ic_download_s.png", "wait 1", "answer OK", "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 2",
                    "check Not applicable", "check Not applicable", "tap ic_arrow.png", "wait 1", "show", "answer OK", "check Not applicable", "tap ic_arrow.png", "wait 1", "tap Agree", "tap ic_arrow.png", "wait 1", "type Editor Good visit.", "tap ic_arrow.png", "wait 2", "show",
                    "answer OK", "wait 3", "show" }));

            var team = After(output, "tap Team Evaluation");
            Assert.Contains("Label: \"Store Visit Coaching\"", team);
            Assert.Contains("Label: \"Nair, Ravi\"", team);
            Assert.Contains("Label: \"Berg, Mia\"", team);
            // "Not applicable" checked and unchecked again is no answer.
            Assert.Contains("dialog: GALTETRO / Please select a choice", output);
            Assert.Contains("Assessment submitted successfully", output);
            Assert.Contains("== MENU (EvaluationResultsPage)", After(output, "wait 3"));
        }

        // Save and exit on a fill in the blank question left blank stores that question (not the first one), so the exam
        // continues with the next question. The timed exam downloaded beside it does not stop the untimed one's In progress card.
        [Fact]
        public void SavingABlankFillInTheBlankQuestionContinuesWithTheNextQuestion()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("ravi", "Ravi2024"), OpenMyAssessments, new[] { "tap ic_download_s.png #2", "wait 1", "answer OK" }, DownloadAndStart,
                new[] { "check Gold Tea", "check Gold Coffee", "tap ic_arrow.png", "wait 1", "tap True", "tap ic_arrow.png", "wait 1", "tap True", "tap ic_arrow.png", "wait 1",
                    "tap Save", "wait 2", "tap In progress", "wait 2", "tap ic_play_b.png", "wait 2", "show" }));

            var continued = After(output, "tap ic_play_b.png");
            Assert.Contains("Label: \"5\"", continued);
            Assert.Contains("Label ChoiceAgree: \"Every customer is greeted\"", continued);
        }

        // The team dashboard before an assessment is picked shows the default tiles; their Not attended tile carries the
        // not attended code (6), not the Assigned one (5, which opens nothing), so it drills down to the team's results.
        // With an assessment picked, the Completed tile opens the team members who completed it, not My Results.
        [Fact]
        public void TheTeamTilesDrillDownToTheTeamByStatus()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Login("sara", "Sara2024"),
                new[] { "tap --select--", "answer North", "wait 3", "tap Dashboard", "wait 2", "tap TEAM ASSESSMENT", "wait 2", "show", "item Dashboard 5", "wait 3", "show",
                    "tap ic_backarrow", "wait 2", "type SearchTxtBox Retail", "wait 1", "item ListView 1", "wait 3", "item Dashboard 2", "wait 3", "show" }));

            Assert.Contains("5. SKCanvasView · Label: \"Not Attended\" · Label: \"0\"", After(output, "tap TEAM ASSESSMENT"));
            Assert.Contains("== MENU (MyResultsPage)", Between(output, "item Dashboard 5", "tap ic_backarrow"));
            var completed = After(output, "item Dashboard 2");
            Assert.Contains("== MENU (MyResultsPage)", completed);
            Assert.Contains("ListView: list (1 items)\n    1. SKCanvasView · Label: \"Nair, Ravi\"", completed);
            Assert.DoesNotContain("Search Assessment", completed);
        }
    }
}
