/*
 * Forwards taps on the page's two tabs and on team-member rows to commands of the page model held
 * in BindingContext. A tab tap marks only that tab as selected, then runs the my-skills or
 * team-skills command. A member tap works only while connected: it first copies the member's id
 * and type into the page model, then runs the my-skills command.
 */
using System;
using System.Linq;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class SkillSetViewPage : ContentPage
    {
        /// <summary>
        /// Null if BindingContext is not a SkillSetViewPageModel, and the handlers below then
        /// throw.
        /// </summary>
        private SkillSetViewPageModel pageModel => BindingContext as SkillSetViewPageModel;

        #region Constructor
        public SkillSetViewPage()
        {
            InitializeComponent();
        }
        #endregion
        #region Override method
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        #endregion
        #region Events

        void UserTapped(object sender, ItemTappedEventArgs e)
        {
            // Any failure, such as a wrong item type or a UserTypeId that is not a number, is
            // swallowed and the tap does nothing.
            try
            {
                var listView = (ListView)sender;
                // Clearing the selection keeps the tapped row from staying highlighted.
                listView.SelectedItem = null;
                var cat = (UserProfileViewModel)e.Item;
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Set before Execute so these values are already in place when the command
                    // runs.
                    pageModel.userId = cat.UserId;
                    pageModel.userType = Convert.ToInt32(cat.UserTypeId);
                    pageModel.MySkillsTabCommand.Execute(cat);
                }
            }
            catch (Exception)
            {
            }
        }
        async void TabListing_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            int i = e.ItemIndex;
            pageModel.Tabs.ToList().ForEach(x => x.TabSelected = false);
            pageModel.Tabs[i].TabSelected = true;
            var tabname = pageModel.Tabs[i].TabName;
            // Tab 0 runs the command that matches its name. With tabs [MySkills, TeamSkills],
            // tapping index 0 runs MySkillsTabCommand. Index 1 always runs the team command, and
            // any higher index runs nothing.
            if (i.Equals(0))
            {
                if (tabname.Equals(pageModel.MySkills))
                {
                    pageModel.MySkillsTabCommand.Execute("");
                }
                else
                {
                    pageModel.TeamSkillsTabCommand.Execute("");
                }
            }
            if (i.Equals(1))
            {
                pageModel.TeamSkillsTabCommand.Execute("");
            }
        }
        #endregion

    }
}
