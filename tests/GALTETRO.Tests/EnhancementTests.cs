using System.Linq;
using Xunit;

namespace GALTETRO.Tests
{
    /// <summary>P1-P4: performance enhancement, rating by a supervisor, its results and the skill set.</summary>
    public class EnhancementTests
    {
        static string[] Login(string user, string password, bool market = false) =>
            new[] { "type UserName_Port " + user, "type Password_Port " + password, "tap button_login_port", "wait 3", "answer OK",
                     }
            .Concat(PhoneSession.DashboardTour(market ? 2 : 4))
            .Concat(market ? new[] { "tap --select--", "answer North", "wait 2" } : new string[0]).ToArray();

        static string[] Screens(string output) => output.Split("> show");

        // P1 and P3 (my results): the member's enhancement list, its attachment, download (and
        // "already downloaded"), take it, leave, continue it from In progress, submit it (synced);
        // then it stands, submitted, in My Results beside the rated one, whose mark is its ratings' (7 of 8),
        // and no exam stands there.
        [Fact]
        public void MyEnhancementDownloadsIsTakenContinuedSubmittedAndShowsInMyResults()
        {
            using var s = new PhoneSession();
            var screens = Screens(s.FirstStart(Login("ravi", "Ravi2024").Concat(new[] {
                "tap Performance Enhancement", "wait 2", "show",
                "tap ic_attachment_b.png", "wait 2", "tap ic_download_w.png", "wait 2", "show", "answer Cancel", "tap ic_backarrow", "wait 1",
                "tap ic_download_s.png", "wait 2", "show", "answer OK", "wait 1",
                "tap ic_download_s.png", "wait 2", "show", "answer OK",
                "tap ic_play_b.png", "wait 1", "tap Start Assessment", "wait 2", "check Checkbox", "tap ic_arrow.png", "wait 2",
                "tap ic_backarrow", "wait 2", "tap Performance Enhancement", "wait 2", "tap In progress", "wait 2", "show",
                "item ListView 1", "wait 2", "show",
                "type Answer : I smile and offer help.", "tap ic_arrow.png", "wait 3", "show", "answer OK", "wait 3", "show" }).ToArray()));
            Assert.Contains("Label: \"Store Visit Enhancement\"", screens[1]);
            Assert.DoesNotContain("Merchandising Review", screens[1]);
            Assert.Contains("1. Label: \"Store visit checklist.txt\"", screens[2]);
            Assert.Contains("dialog: GALTETRO / Attachment downloaded successfully", screens[2]);
            Assert.Contains("dialog: GALTETRO / You have successfully downloaded the assessment", screens[3]);
            Assert.Contains("dialog: GALTETRO / You have already downloaded", screens[4]);
            Assert.Contains("Label: \"Store Visit Enhancement\"", screens[5]);
            Assert.Contains("Label: \"In progress\" · Label: \"50 %\"", screens[5]);
            Assert.Contains("Label: \"2\"", screens[6]);
            Assert.Contains("dialog: GALTETRO / Assessment submitted successfully", screens[7]);
            Assert.Contains("(PerformanceEnhancementResultPage)", screens[8]);
            Assert.Matches("Label: \"Store Visit Enhancement\".*Label: \"Submitted\"", screens[8]);
            Assert.Contains("Label: \"88%\" · Label: \"Service Review\"", screens[8]);
            Assert.Matches("Label: \"Service Review\".*Label: \"Evaluated\"", screens[8]);
            Assert.DoesNotContain("Stock Count", screens[8]);
        }

        // P2: the supervisor rates each answer of a member's submitted enhancement. "--Select--"
        // neither throws nor leaves the page busy (Remove(-1)) and Next then asks for a rating;
        // leaving after the first rating and coming back goes on at the second answer; Previous
        // shows the stored rating and remarks; Save on the last one stores it and closes
        // the page; the enhancement leaves the team list and the member gains its skill.
        // The team list shows the submitted enhancement, which removals from the schedule list
        // (sharing the same list) had dropped; its summary shows View Exam on first opening.
        [Fact]
        public void SupervisorRatesEachAnswerOfATeamEnhancement()
        {
            using var s = new PhoneSession();
            var screens = Screens(s.FirstStart(Login("sara", "Sara2024", true).Concat(new[] {
                "tap Performance Enhancement", "wait 2", "tap Team Enhancement", "wait 2", "show",
                "item ListView 1", "wait 2", "show", "tap Evaluate", "wait 2",
                "tap Rating", "answer --Select--", "show",
                "tap ic_arrow.png #2", "wait 1", "show", "answer OK",
                "tap Rating", "answer Good - 3", "type ExtendedEditor Neat and at eye level", "tap ic_arrow.png #2", "wait 2",
                "tap ic_backarrow", "wait 2", "tap ic_backarrow", "wait 2", "item ListView 1", "wait 2", "tap Evaluate", "wait 2", "show",
                "tap ic_arrow.png", "wait 2", "show",
                "tap ic_arrow.png #2", "wait 2", "tap Rating", "answer Average - 2", "tap ic_arrow.png #2", "wait 2", "show",
                "tap Rating", "answer Poor - 1", "tap Save", "wait 2", "show",
                "tap ic_backarrow", "wait 2", "show", "tap ic_backarrow", "wait 1",
                "tap Skill Set View", "wait 2", "tap Team Skills", "wait 2", "item ListView 1", "wait 2", "show" }).ToArray()));
            Assert.Contains("Label: \"Merchandising Review\"", screens[1]);
            Assert.Contains("Label: \"Nair, Ravi\"", screens[1]);
            Assert.Contains("Label: \"100 %\"", screens[1]);
            // The summary opened from the team list offers the member's answers at once.
            Assert.Contains("Button: \"View Exam\"", screens[2]);
            Assert.Contains("Label Rating: \"--Select--\"", screens[3]);
            Assert.DoesNotContain("ActivityIndicator: running", screens[3]);
            Assert.DoesNotContain("dialog:", screens[3]);
            Assert.Contains("dialog: GALTETRO / Please Select Rating", screens[4]);
            Assert.Contains("Label: \"How did you set up the last promotion display?\"", screens[5]);
            Assert.Contains("Label Rating: \"--Select--\"", screens[5]);
            Assert.Contains("ExtendedEditor: \"Neat and at eye level\"", screens[6]);
            Assert.Contains("Label Rating: \"Good - 3\"", screens[6]);
            Assert.Contains("Label: \"Do you face the products forward every morning?\"", screens[7]);
            Assert.Contains("Label: \"Save\"", screens[7]);
            Assert.Contains("(ResultSummaryPage)", screens[8]);
            Assert.Contains("Label: \"No Records Found\"", screens[9]);
            Assert.Contains("Label: \"Product Knowledge\"", screens[10]);
            Assert.Contains("Label: \"Customer Handling\"", screens[10]);
        }

        // P3 (team): the dashboard's Evaluated tile of Service Review opens the team members rated on it
        // (status 8 sent); a member's results (his enhancements only, a rated one marked from its ratings)
        // open the member's summary, not the supervisor's own (FROMPAGE "Results" was written where
        // the member view needs "Reports").
        [Fact]
        public void TeamEnhancementResultsOpenTheMembersSummary()
        {
            using var s = new PhoneSession();
            var screens = Screens(s.FirstStart(Login("sara", "Sara2024", true).Concat(new[] {
                "tap Dashboard", "wait 2", "tap PerformanceEnhancementtxt", "wait 2", "tap Team Enhancement", "wait 2",
                "type SearchTxtBox Service", "wait 1", "item ListView 1", "wait 3", "item Dashboard 7", "wait 3", "show", "tap ic_backarrow", "wait 2", "tap ic_backarrow", "wait 2",
                "tap Performance Enhancement Results", "wait 2", "tap Team Results", "wait 2", "show",
                "item ListView 1", "wait 2", "show", "item ListView 1", "wait 2", "show" }).ToArray()));
            Assert.Contains("(PerformanceEnhancementResultPage)", screens[1]);
            Assert.Contains("ListView: list (1 items)\n    1. SKCanvasView · Label: \"Nair, Ravi\"", screens[1]);
            Assert.StartsWith("[1,8,303,", s.Received.Single(r => r.Path == "/api/GetTeamMembersByStatus").Body);
            Assert.Contains("1. SKCanvasView · Label: \"Nair, Ravi\"", screens[2]);
            Assert.Contains("Label: \"Berg, Mia\"", screens[2]);
            Assert.Contains("Label: \"Nair, Ravi RESULTS\"", screens[3]);
            Assert.Contains("Label: \"Merchandising Review\"", screens[3]);
            Assert.Contains("Label: \"88%\" · Label: \"Service Review\"", screens[3]);
            Assert.DoesNotContain("Stock Count", screens[3]);
            Assert.Contains("(ResultSummaryPage)", screens[4]);
            Assert.Contains("Label: \"Nair, Ravi\"", screens[4]);
            Assert.DoesNotContain("Lind, Sara", screens[4]);
        }

        // P4: my skills, team skills, search, a member's skills; offline the team comes from the
        // local tables that the background sync filled (they were loaded but never shown).
        [Fact]
        public void SkillSetShowsMyTeamAndAMembersSkillsAndTheTeamOffline()
        {
            using var s = new PhoneSession();
            var output = s.FirstStart(Login("sara", "Sara2024", true).Concat(new[] {
                "tap Skill Set View", "wait 2", "show",
                "tap Team Skills", "wait 2", "type CustomEntry Berg", "show",
                "item ListView 1", "wait 2", "show",
                "network off", "tap Team Skills", "wait 2", "show" }).ToArray());
            var screens = Screens(output);
            Assert.Contains("Label: \"Team Leadership\"", screens[1]);
            Assert.Contains("1. SKCanvasView · Label: \"Berg, Mia\"", screens[2]);
            Assert.DoesNotContain("Nair, Ravi", screens[2]);
            Assert.Contains("Label: \"Product Knowledge\" · Label: \"02 May 2026\"", screens[3]);
            Assert.Contains("ListView: list (3 items)", screens[4]);
            Assert.Contains("Nair, Ravi", screens[4]);
        }
    }
}
