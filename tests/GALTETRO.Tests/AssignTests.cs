using System.Linq;
using Xunit;

namespace GALTETRO.Tests
{
    /// <summary>G1-G4: a supervisor assigns assessments to users and writes enhancement questions for them.</summary>
    public class AssignTests
    {
        /// <summary>sara logs in, takes market North and opens the dashboard's Assign tile.</summary>
        static string[] OpenAssign(params string[] actions) =>
            new[] { "type UserName_Port sara", "type Password_Port Sara2024", "tap button_login_port", "wait 3", "answer OK",
                    "tap Tap to continue", "tap Tap to continue",
                    "tap --select--", "answer North", "wait 2", "tap Assign Assessment", "wait 2" }
            .Concat(actions).ToArray();

        /// <summary>nina (one market, her team only: omar) logs in and opens the dashboard's Assign tile.</summary>
        static string[] OpenAssignTeamOnly(params string[] actions) =>
            new[] { "type UserName_Port nina", "type Password_Port Nina2024", "tap button_login_port", "wait 3",
                    "tap Tap to continue", "tap Tap to continue", "tap Tap to continue", "tap Tap to continue", "tap Assign Assessment", "wait 2" }
            .Concat(actions).ToArray();

        static string[] Screens(string output) => output.Split("> show");

        // G1 and G2: each tab lists the market's schedules of its type; a schedule's users are
        // searched, narrowed to normal users and to an area of the geography.
        [Fact]
        public void TabsListSchedulesAndTheirUsersAreSearchedAndFiltered()
        {
            using var s = new PhoneSession();
            var screens = Screens(s.FirstStart(OpenAssign(
                "show", "tap Evaluation", "wait 1", "show", "tap Performance Enhancement", "wait 1", "show",
                "tap Exam", "wait 1", "tap Safety Quiz", "wait 2", "show",
                "type CustomEntry Mia", "show",
                "type CustomEntry", "check checkboxShowSupervisor", "tap Search", "wait 2", "show",
                "tap ic_filter", "show", "check Mill Lane Area", "tap Apply", "wait 2", "show")));
            Assert.Contains("Label: \"Safety Quiz\" · Label: \"Started: ", screens[1]);
            Assert.DoesNotContain("Store Visit Coaching", screens[1]);
            Assert.Contains("Label: \"Store Visit Coaching\"", screens[2]);
            Assert.DoesNotContain("Merchandising Coaching", screens[2]);
            Assert.Contains("Label: \"Customer Care Enhancement\" · Label: \"Scheduled: ", screens[3]);
            Assert.Contains("1. Label: \"Ravi Nair\" · CheckBox: [x] (disabled)", screens[4]);
            Assert.Contains("Label: \"Mia Berg\" · CheckBox: [ ]", screens[4]);
            Assert.Contains("Label: \"Sara Lind\"", screens[4]);
            Assert.Contains("users_list: list (1 items)\n    1. Label: \"Mia Berg\"", screens[5]);
            Assert.Contains("Label: \"Ravi Nair\"", screens[6]);
            Assert.DoesNotContain("Sara Lind", screens[6]);
            Assert.DoesNotContain("Lee Chen", screens[6]);
            Assert.Contains("Label: \"Coastal Division\"", screens[7]);
            Assert.Contains("Label: \"Mill Lane Area\"", screens[7]);
            Assert.DoesNotContain("Hill Road Area", screens[7]);
            Assert.Contains("users_list: list (1 items)\n    1. Label: \"Ravi Nair\"", screens[8]);
        }

        // G3: Assign with nothing changed stores nothing (the changed users were once compared with
        // the very rows they changed, so every tap sent all users); the checked users get the
        // schedule, which shows in their assessment list, and a notification.
        [Fact]
        public void AssignStoresTheCheckedUsersWhoSeeItInTheirListAndInbox()
        {
            using var s = new PhoneSession();
            var screens = Screens(s.FirstStart(OpenAssign(
                "tap Safety Quiz", "wait 2", "tap Assign", "wait 1", "show", "answer OK",
                "check Mia Berg", "check Sara Lind", "tap Assign", "wait 2", "show", "answer OK",
                "tap Safety Quiz", "wait 2", "show", "tap ic_close.png", "tap ic_backarrow", "wait 2",
                "tap My Assessments", "wait 2", "show", "tap ic_backarrow", "wait 2",
                "tap Notifications", "wait 2", "show")));
            Assert.Contains("dialog: GALTETRO / No changes found", screens[1]);
            Assert.Contains("dialog: GALTETRO / Assessment Assigned Successfully", screens[2]);
            Assert.Contains("Label: \"Mia Berg\" · CheckBox: [x] (disabled)", screens[3]);
            Assert.Contains("Label: \"Sara Lind\" · CheckBox: [x] (disabled)", screens[3]);
            Assert.Contains("Label: \"Safety Quiz\"", screens[4]);
            Assert.Contains("Label: \"Safety Quiz has been assigned to you by Sara Lind, open from ", screens[5]);
        }

        // G4: a started schedule's questions are read only, even with none yet (Save and Assign
        // once kept the last schedule's state). Tab P writes questions for the checked users: a
        // text the schedule already has is refused, saved questions come back for the user, one is
        // deleted and one edited, its row showing the new text; after an edit Save adds again (it
        // kept editing the old row) up to the limit; unchecking the user
        // takes the schedule back ("no items selected"). Opened again, the schedule still lists the
        // team alone, as its unticked boxes say (the filters were reset to "all" behind them).
        [Fact]
        public void QuestionsAreWrittenEditedDeletedAndAssignedForUsers()
        {
            using var s = new PhoneSession();
            const string editor = "type aid_asam_question_editor ", save = "tap aid_asam_savequestion_btn", assign = "tap aid_asam_assignquestions_btn";
            var screens = Screens(s.FirstStart(OpenAssign(
                "tap Performance Enhancement", "wait 1", "tap Store Visit Enhancement", "wait 2",
                "tap actionbar_edit.png", "wait 2", "show", "tap aid_asam_cancelquestions_btn", "tap ic_close.png",
                "tap Customer Care Enhancement", "wait 2",
                "tap Add Question", "wait 1", "show", "answer OK",
                "check Mia Berg", "tap aid_asam_addques_btn", "wait 2",
                editor + "How do you welcome a returning customer?", save, "wait 1", "show", "answer OK",
                editor + "How do you plan a store visit?", save, "wait 1",
                "pick aid_asam_section_fmvmmpk 1", editor + "How do you follow up a complaint?", save, "wait 1",
                assign, "wait 2", "show", "answer OK",
                "type CustomEntry Mia", "tap actionbar_edit.png", "wait 2", "show",
                "type CustomEntry zz", "tap ic_actiondelete.png", "tap actionbar_edit.png",
                editor + "How do you follow up a complaint by phone?", save, "wait 1", "show", assign, "wait 2", "answer OK",
                "type CustomEntry Mia", "tap actionbar_edit.png", "wait 2", "show",
                "type CustomEntry zz", editor + "How do you greet a new customer?", save, "wait 1",
                editor + "How do you close a visit?", save, "wait 1", "show", "answer OK", "tap aid_asam_cancelquestions_btn",
                "type CustomEntry", "tap Customer Care Enhancement", "wait 2", "check Mia Berg", "tap Assign", "wait 2", "show", "answer OK",
                "tap Customer Care Enhancement", "wait 2", "show")));
            Assert.Contains("Button: \"Save\" (disabled)", screens[1]);
            Assert.Contains("Button: \"Assign\" (disabled)\n  Button: \"Cancel\"", screens[1]);
            Assert.Contains("dialog: GALTETRO / Select Users To Add Questions", screens[2]);
            Assert.Contains("dialog: GALTETRO / Question text exceeded", screens[3]);
            Assert.Contains("dialog: GALTETRO / Question updated successfully", screens[4]);
            Assert.Contains("1. Label: \"How do you plan a store visit?\"", screens[5]);
            Assert.Contains("2. Label: \"How do you follow up a complaint?\"", screens[5]);
            Assert.Contains("list (1 items)\n    1. Label: \"How do you follow up a complaint by phone?\"", screens[6]);
            Assert.Contains("list (1 items)\n    1. Label: \"How do you follow up a complaint by phone?\"", screens[7]);
            Assert.Contains("dialog: GALTETRO / Maximum number of questions exceeded", screens[8]);
            Assert.Contains("dialog: GALTETRO / No items selected", screens[9]);
            Assert.Contains("Label: \"Mia Berg\" · Image: actionbar_edit.png [tap] · CheckBox: [ ]", screens[10]);
            Assert.DoesNotContain("Sara Lind", screens[10]);
        }

        // G3 and G4 for a supervisor who may assign her own team only. Users outside the team who
        // already have the schedule show ticked and count as no change (they once crashed Assign);
        // the ticked team user gets it. Questions written for the ticked team user reach the user.
        [Fact]
        public void TeamOnlySupervisorAssignsAndWritesQuestionsForHerTeam()
        {
            using var s = new PhoneSession();
            var screens = Screens(s.FirstStart(OpenAssignTeamOnly(
                "tap Evaluation", "wait 1", "tap Store Visit Coaching", "wait 2",
                "check checkboxShowAlluser", "tap Search", "wait 2", "tap Assign", "wait 1", "show", "answer OK",
                "check checkboxShowAlluser", "tap Search", "wait 2", "check Omar Said", "tap Assign", "wait 2", "show", "answer OK",
                "tap Performance Enhancement", "wait 1", "tap Customer Care Enhancement", "wait 2",
                "check Omar Said", "tap aid_asam_addques_btn", "wait 2", "type aid_asam_question_editor How do you plan a store visit?",
                "tap aid_asam_savequestion_btn", "wait 1", "tap aid_asam_assignquestions_btn", "wait 2", "answer OK",
                "tap Customer Care Enhancement", "wait 2", "tap actionbar_edit.png", "wait 2", "show")));
            Assert.Contains("Label: \"Ravi Nair\" · CheckBox: [x] (disabled)", screens[1]);
            Assert.Contains("dialog: GALTETRO / No changes found", screens[1]);
            Assert.Contains("dialog: GALTETRO / Coaching Assigned Successfully", screens[2]);
            Assert.Contains("users_list: list (1 items)\n    1. Label: \"Omar Said\" · Image: actionbar_edit.png [tap] · CheckBox: [x]", screens[3]);
            Assert.Contains("list (1 items)\n    1. Label: \"How do you plan a store visit?\"", screens[3]);
        }
    }
}
