using System.Linq;
using Xunit;

namespace GALTETRO.Tests
{
    /// <summary>
    /// Jobs R1-R7: results, answer review, coaching results, a team member's reports and feedback,
    /// on the seed of stubs/Backend/seed.results.json (ravi: Retail Maths completed 4 of 6, Stock
    /// Count not attended, Counter Coaching completed but not yet calculated, Display Coaching not
    /// attended; sara supervises him).
    /// </summary>
    public class ResultsTests
    {
        static readonly string[] Ravi = Steps(new[] { "type UserName_Port ravi", "type Password_Port Ravi2024", "tap button_login_port", "wait 3", "answer OK" }, PhoneSession.DashboardTour(4));
        static readonly string[] Sara = Steps(new[] { "type UserName_Port sara", "type Password_Port Sara2024", "tap button_login_port", "wait 3", "answer OK" }, PhoneSession.DashboardTour(2),
            new[] { "tap --select--", "answer North", "wait 3" });
        // Sara logs out (the login tour shows again) and ravi logs in, agreeing to drop her offline data.
        static readonly string[] ThenRavi = Steps(new[] { "tap menu", "wait 1", "item ListView 9", "wait 2" }, PhoneSession.LoginTour, new[] {
            "type UserName_Port ravi", "type Password_Port Ravi2024", "tap button_login_port", "wait 2", "answer Yes", "wait 3", "answer OK" }, PhoneSession.DashboardTour(4));

        static string[] Steps(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        // R1, R2, R3: my results by tab and search, the summary, the marks by section with their pies,
        // and the answers with the right choice green and a wrong chosen one red.
        [Fact]
        public void MyResultsShowTheMarksWorkedOutFromTheStoredAnswers()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Ravi, new[]
            {
                "tap Exam Results", "wait 2", "show",
                "tap Not Attended", "wait 1", "show",
                "tap Completed", "wait 1", "type CustomEntry Retail", "show",
                "item ListView 1", "wait 3", "show",
                "tap View Details", "wait 2", "show", "tap ic_backarrow", "wait 1",
                "tap View Exam", "wait 3", "show",
            }));
            var screens = output.Split("== ");
            var completed = screens.First(x => x.StartsWith("MENU (MyResultsPage)"));
            Assert.Contains("Label: \"67%\" · Label: \"Retail Maths\"", completed);
            Assert.Contains("Label: \"67/100\"", completed);
            Assert.DoesNotContain("Stock Count", completed);
            var notAttended = screens.Where(x => x.StartsWith("MENU (MyResultsPage)")).ElementAt(1);
            Assert.Contains("Stock Count", notAttended);
            Assert.DoesNotContain("Retail Maths", notAttended);
            Assert.Contains("CustomEntry: \"Retail\"", output);
            Assert.Contains("list (1 items)\n    1. GradientBackground Active_label · SKCanvasView · Label: \"67%\" · Label: \"Retail Maths\"", output);

            var summary = screens.First(x => x.StartsWith("MENU (ResultSummaryPage)"));
            Assert.Contains("Label: \"Total Questions\"\n  Label: \"3\"", summary);
            Assert.Contains("Label: \"Time Remaining\"\n  Label: \"00:25:00\"", summary);

            var details = screens.First(x => x.StartsWith("My Results Details"));
            Assert.Contains("Label: \"Prices\"", details);
            Assert.Contains("CrossPie PieChart · Label: \"25\" · Label: \"/\" · Label: \"50\"", details);
            Assert.Contains("Label: \"Discounts\"", details);

            var answers = screens.First(x => x.StartsWith("MENU (EvaluationResultDetailsPage)"));
            Assert.Contains("\"2. What is 10% of 50?\"", answers);
            Assert.Contains("CustomRadioButton: \"15\" (o) text #FF0000", answers);
            Assert.Contains("CustomRadioButton: \"5\" ( ) text #008000", answers);
        }

        // R5, R6 and R2's feedback: sara opens ravi's reports, searches them (the coaching search box
        // covered the exam one) and writes feedback on a section (none written is refused); ravi finds
        // the server's notice first in his inbox and reads the feedback.
        [Fact]
        public void SupervisorFeedbackOnAMembersSectionReachesTheMember()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Sara, new[]
            {
                "tap Exam Results", "wait 2", "tap Team Results", "wait 2", "item ListView 1", "wait 3", "show",
                "type Search Assessment product", "show", "tap Completed", "wait 1", "type Search Assessment zzz", "show",
                "type Search Assessment retail", "item ListView 1", "wait 3", "tap View Details", "wait 2",
                "item ListView 1", "wait 2", "tap Save", "wait 1", "show", "answer OK",
                "type ExtendedEditor Reads shelf prices well", "tap Save", "wait 2", "show", "answer OK", "wait 1",
            }, ThenRavi, new[]
            {
                "tap Notifications", "wait 3", "show", "tap ic_backarrow", "wait 2",
                "tap Exam Results", "wait 2", "item ListView 1", "wait 3", "tap View Details", "wait 2",
                "item ListView 1", "wait 2", "show",
            }));
            var screens = output.Split("== ");
            var reports = screens.Where(x => x.StartsWith("MENU (ReportsPage)")).ToList();
            Assert.Contains("Label: \"Nair, Ravi\"", reports[0]);
            Assert.Contains("Label CategoryHeader: \"Open\"", reports[0]);
            Assert.Contains("Product Knowledge", reports[0]);
            Assert.Contains("CustomEntry: \"product\" (placeholder \"Search Assessment\")\n  ListView: list (1 items)\n    1. SKCanvasView · Label: \"3\" · Label: \"Product Knowledge\"", reports[1]);
            Assert.Contains("CustomEntry: \"zzz\" (placeholder \"Search Assessment\")\n  ListView: list (0 items)\n  Label: \"No Records Found\"", reports[2]);
            Assert.Contains("dialog: GALTETRO / Please provide a feedback to save [OK]", output);
            Assert.Contains("dialog: GALTETRO / Feedback saved [OK]", output);
            var inbox = screens.First(x => x.StartsWith("MENU (NotificationInboxPage)"));
            Assert.Contains("1. GradientBackground Active_label · SKCanvasView · Label: \"Your supervisor has given feedback on \"Retail Maths\", section Prices.\"", inbox);
            var read = screens.Last(x => x.StartsWith("MENU (FeedbackSuggestionPage)"));
            Assert.Contains("Label: \"Strengths\" · ExtendedEditor: \"Reads shelf prices well\"", read);
            Assert.DoesNotContain("[Save]", read);
        }

        // R4, R3: coaching results. Sara's team tab lists ravi's attended coaching under Completed and the
        // unattended one under Not attended (the filter was reversed); the dashboard's Completed tile of Counter
        // Coaching opens the team members who completed it, not her own results. Ravi opens his coaching, whose result
        // the server calculates on the tap; back on his list the Completed tab still holds only completed
        // ones (the refresh dropped the filter); he disagrees with remarks, stored once.
        [Fact]
        public void CoachingResultsKeepTheirTabsAndTheCoachedUserDisagreesWithRemarks()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Sara, new[]
            {
                "tap Evaluation Results", "wait 2", "tap Team Results", "wait 2", "item ListView 1", "wait 3", "show",
                "tap Not Attended", "wait 2", "show", "tap ic_backarrow", "wait 2", "tap ic_backarrow", "wait 2",
                "tap Dashboard", "wait 2", "tap Coachingtxt", "wait 2", "tap TEAM EVALUATION", "wait 2",
                "type SearchTxtBox Counter", "wait 1", "item ListView 1", "wait 3", "item Dashboard 2", "wait 3", "show",
            }, ThenRavi, new[]
            {
                "tap Evaluation Results", "wait 2", "item ListView 1", "wait 3", "tap ic_backarrow", "wait 2", "show",
                "item ListView 1", "wait 3", "tap View Evaluation", "wait 3", "tap Disagree", "show",
                "type Editor The offers were explained", "tap Submit", "wait 2", "answer OK", "wait 1",
                "item ListView 1", "wait 3", "tap View Evaluation", "wait 3", "show",
            }));
            var screens = output.Split("== ");
            var team = screens.Where(x => x.StartsWith("MENU (ReportsPage)")).ToList();
            Assert.Contains("Counter Coaching", team[0]);
            Assert.DoesNotContain("Display Coaching", team[0]);
            Assert.Contains("Display Coaching", team[1]);
            Assert.DoesNotContain("Counter Coaching", team[1]);

            var tile = screens.First(x => x.StartsWith("MENU (EvaluationResultsPage)"));
            Assert.Contains("ListView: list (1 items)\n    1. SKCanvasView · Label: \"Nair, Ravi\"", tile);
            Assert.DoesNotContain("No Records Found", tile);

            var mine = screens.Last(x => x.StartsWith("MENU (EvaluationResultsPage)"));
            Assert.Contains("Label: \"100\" · Label: \"Counter Coaching\"", mine);
            Assert.DoesNotContain("Display Coaching", mine);

            var disagree = screens.First(x => x.StartsWith("MENU (EvaluationResultDetailsPage)"));
            Assert.Contains("CustomRadioButton: \"Disagree\" (o)", disagree);
            Assert.Contains("Button: \"Submit\" (disabled)", disagree);
            var stored = screens.Last(x => x.StartsWith("MENU (EvaluationResultDetailsPage)"));
            Assert.Contains("CustomRadioButton: \"Disagree\" (o)", stored);
            Assert.Contains("Editor: \"The offers were explained\"", stored);
            Assert.DoesNotContain("Submit", stored);
        }

        // R7: after a sync (the menu's Synchronize Data fills the offline tables from the server), the
        // result tabs and a coaching's evaluation read those tables with the network off, marks of the weightage as online.
        [Fact]
        public void ResultsReadTheOfflineTablesWithTheNetworkOff()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Steps(Ravi, new[]
            {
                "tap menu", "wait 1", "tap Synchronize Data", "wait 4", "tap menu", "wait 1",
                "tap Exam Results", "wait 3", "network off",
                "tap Not Attended", "wait 2", "show", "tap Completed", "wait 2", "show", "network on",
            }));
            // The next start: a coaching not yet agreed to offers Agree / Disagree offline as it does online.
            var evaluation = s.Run("tap Evaluation Results", "wait 3", "item ListView 1", "wait 3",
                "network off", "tap View Evaluation", "wait 3", "show").Split("== ").Last(x => x.StartsWith("MENU (EvaluationResultDetailsPage)"));
            Assert.Contains("CustomRadioButton: \"Agree\" ( )", evaluation);
            Assert.Contains("Button: \"Submit\"", evaluation);
            Assert.DoesNotContain("Object reference", evaluation);
            var screens = output.Split("== ").Where(x => x.StartsWith("MENU (MyResultsPage)")).ToList();
            Assert.Contains("Label: \"Stock Count\"", screens[0]);
            Assert.DoesNotContain("Retail Maths", screens[0]);
            Assert.Contains("Label: \"67%\" · Label: \"Retail Maths\"", screens[1]);
            Assert.Contains("Label: \"67/100\"", screens[1]);
            Assert.DoesNotContain("Stock Count", screens[1]);
        }
    }
}
