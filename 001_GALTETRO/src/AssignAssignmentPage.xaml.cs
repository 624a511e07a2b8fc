/*
 * Code-behind for a page that assigns assessments to users. Three tabs choose which kind of
 * assessment is listed, and tapping an assessment loads its geographic hierarchy and its users.
 * Checkboxes on users and regions record the choices in the bound page model. Every handler
 * reaches that model through the pageModel property, so the page does little until its
 * BindingContext is an AssignAssignmentPageModel. Most network-bound actions check
 * CrossConnectivity first and show a network alert when offline. User checkbox changes are copied
 * into up to three parallel lists and recorded once per user in ChangedSet, and the select-all
 * state is then recomputed.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignAssignmentPage : ContentPage
    {
        /// <summary>
        /// Reads BindingContext again on every access and casts it with as, so it yields null, not
        /// an exception, whenever the context is unset or of another type.
        /// </summary>
        AssignAssignmentPageModel pageModel { get => this.BindingContext as AssignAssignmentPageModel; }
        /// <summary>
        /// Page-level alert helper; the only handler here that uses it instead of the model's own
        /// globalAlert is AddQuestionsTapped.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        public AssignAssignmentPage()
        {
            try
            {
                InitializeComponent();
                // Both list templates are built in code; the user list passes CreateAssigneeCell
                // as a factory, so a fresh cell is made for each row.
                assignments_list.ItemTemplate = CreateAssignmentItemTemplate();
                users_list.ItemTemplate = new DataTemplate(CreateAssigneeCell);
                // Paints the exam tab as selected, so the page opens with that tab highlighted.
                AssessmentColor();
            }
            catch (Exception ex)
            {
                // The null-conditional skips the whole call, arguments included, so while no page
                // model is bound yet a constructor error is swallowed rather than rethrown from
                // the catch.
                pageModel?.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "Constructor(Page)");
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
        }
        #region Methods
        private async void ExamTapped(object sender, EventArgs e)
        {
            try
            {
                // Nothing changes offline: the tab colour, selectedTab and the list keep their
                // previous state and only the network alert is shown.
                if (CrossConnectivity.Current.IsConnected)
                {
                    pageModel.selectedTab = "E";
                    AssessmentColor();
                    // The load call is not awaited, so the tab colours switch at once and the
                    // handler returns before the list has been refilled.
                    pageModel.LoadAssessmentAsync("E");
                }
                else
                {
                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this.pageModel, false, "");
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "ExamTapped(Page)");
            }
        }

        private async void EvaluationTapped(object sender, EventArgs e)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The tab is recorded as "C" while the load is requested with "V".
                    // ListItemTapped only tests selectedTab for "P", so this tab takes the same
                    // non-P branch as the exam tab.
                    pageModel.selectedTab = "C";
                    CoachingColor();
                    pageModel.LoadAssessmentAsync("V");
                }
                else
                {
                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this.pageModel, false, "");
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "EvaluationTapped(Page)");
            }
        }

        private void PerformanceEnhanceTapped(object sender, EventArgs e)
        {
            try
            {
                // Unlike the other two tabs there is no else branch, so when offline this tap does
                // nothing and shows no alert.
                if (CrossConnectivity.Current.IsConnected)
                {
                    pageModel.selectedTab = "P";
                    PerformanceColor();
                    pageModel.LoadAssessmentAsync("P");
                }
            }
            catch (Exception ex)
            {
                pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "PerformanceEnhanceTapped(Page)");
            }
        }

        /// <summary>
        /// The three colour methods share one pattern: the chosen tab gets the two-colour gradient
        /// and white label text, and the other two get a white gradient and accent-coloured text.
        /// Each one sets all nine properties, so any prior state is fully overwritten.
        /// </summary>
        public void AssessmentColor()
        {
            evaluation_gradient.StartColor = Color.FromHex("#FFFFFF");
            evaluation_gradient.EndColor = Color.FromHex("#FFFFFF");
            exam_gradient.StartColor = Color.FromHex("#FD585E");
            exam_gradient.EndColor = Color.FromHex("#F856A0");
            performance_gradient.StartColor = Color.FromHex("#FFFFFF");
            performance_gradient.EndColor = Color.FromHex("#FFFFFF");
            exam_label.TextColor = Color.FromHex("#FFFFFF");
            evaluation_label.TextColor = Color.FromHex("#FC5761");
            performance_label.TextColor = Color.FromHex("#FC5761");
        }

        public void CoachingColor()
        {
            exam_gradient.StartColor = Color.FromHex("#FFFFFF");
            exam_gradient.EndColor = Color.FromHex("#FFFFFF");
            evaluation_gradient.StartColor = Color.FromHex("#FD585E");
            evaluation_gradient.EndColor = Color.FromHex("#F856A0");
            performance_gradient.StartColor = Color.FromHex("#FFFFFF");
            performance_gradient.EndColor = Color.FromHex("#FFFFFF");
            evaluation_label.TextColor = Color.FromHex("#FFFFFF");
            exam_label.TextColor = Color.FromHex("#FC5761");
            performance_label.TextColor = Color.FromHex("#FC5761");
        }

        public void PerformanceColor()
        {
            performance_gradient.StartColor = Color.FromHex("#FD585E");
            performance_gradient.EndColor = Color.FromHex("#F856A0");
            evaluation_gradient.StartColor = Color.FromHex("#FFFFFF");
            evaluation_gradient.EndColor = Color.FromHex("#FFFFFF");
            exam_gradient.StartColor = Color.FromHex("#FFFFFF");
            exam_gradient.EndColor = Color.FromHex("#FFFFFF");
            performance_label.TextColor = Color.FromHex("#FFFFFF");
            exam_label.TextColor = Color.FromHex("#FC5761");
            evaluation_label.TextColor = Color.FromHex("#FC5761");
        }


        private async void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Clears the current selection before anything else, so when offline or after an
                // exception no ids from the previously tapped assessment linger in the model.
                pageModel.assessmentId = string.Empty;
                pageModel.assessmentExamId = string.Empty;
                pageModel.assessmentStatusId = -1;
                pageModel.examId = 0;
                ((ListView)sender).SelectedItem = null;
                // A direct cast, so an item of another type throws InvalidCastException, which is
                // handled by the catch below.
                AssignAssessmentViewModel selectedAssesment = (AssignAssessmentViewModel)e.Item;
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Both change flags are cleared before the checkboxes are touched and get
                    // their final values only afterwards, so anything reading them while the boxes
                    // change sees false.
                    pageModel.isShowNormalUserChanged = false;
                    pageModel.isShowSupervisorChanged = false;

                    // Copies the checkboxes' current state into the model before the branch below
                    // may overwrite the boxes.
                    pageModel.IsShowSupervisors = checkboxShowSupervisor.Checked;
                    pageModel.IsShowNormalUser = checkboxShowAlluser.Checked;

                    pageModel.assessmentId = selectedAssesment.AssessmentScheduleId.IsStringEmpty();
                    pageModel.assessmentExamId = selectedAssesment.AssessmentScheduleExamId.IsStringEmpty();
                    pageModel.examId = selectedAssesment.AssessmentScheduleExamId;
                    pageModel.assessmentStatusId = selectedAssesment.StatusId;
                    // Performance assessments show the add-question button and start with both
                    // filter boxes unchecked. For other tabs both boxes follow IsShowAllusers and
                    // the change flags take the opposite value; for example IsShowAllusers true
                    // gives two checked boxes and both flags false.
                    if (pageModel.selectedTab.IsEquals("P"))
                    {
                        pageModel.AddQuestionBtnVisible = true;
                        checkboxShowAlluser.Checked = false;
                        checkboxShowSupervisor.Checked = false;
                        pageModel.isShowNormalUserChanged = true;
                        pageModel.isShowSupervisorChanged = true;
                    }
                    else
                    {
                        pageModel.AddQuestionBtnVisible = false;
                        checkboxShowAlluser.Checked = pageModel.IsShowAllusers ? true : false;
                        checkboxShowSupervisor.Checked = pageModel.IsShowAllusers ? true : false;
                        pageModel.isShowNormalUserChanged = pageModel.IsShowAllusers ? false : true;
                        pageModel.isShowSupervisorChanged = pageModel.IsShowAllusers ? false : true;
                    }
                    // The geo hierarchy is awaited before the users are fetched, so the region
                    // list is in place when the user list arrives.
                    await pageModel.GetGeoHierarchyData(selectedAssesment.AssessmentScheduleId);
                    await pageModel.GetAssessmentUsers(selectedAssesment.Type, selectedAssesment.AssessmentScheduleId, selectedAssesment.StatusId);
                    // ?. with > 0 is false for both a null list and an empty one, so ScrollTo only
                    // runs when there is a first row to scroll to.
                    if (pageModel.AssignedUsers?.Count > 0)
                    {
                        users_list.ScrollTo(pageModel.AssignedUsers[0], ScrollToPosition.Start, false);
                    }
                    // Runs the search with an empty term, which re-applies the list filter after
                    // the new users are loaded.
                    pageModel.SearchCommand.Execute(string.Empty);
                }
                else
                {
                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this.pageModel, false, "");
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "ListItemTapped(Page)");
            }

        }

        /// <summary>
        /// Clearing SelectedItem on tap keeps rows from staying highlighted; the geo list handler
        /// below does the same.
        /// </summary>
        private void UserListItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        private void GeoListItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press was handled, so the default navigation
        /// is cancelled and going back is left to BackCommand. This holds even when an error was
        /// caught.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                base.OnBackButtonPressed();
                pageModel.BackCommand.Execute(string.Empty);
            }
            catch (Exception ex)
            {
                pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "OnBackButtonPressed(Page)");
            }
            return true;
        }

        private async void GeoHierarchyStatusChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // The checkbox's BindingContext is the geo row it belongs to; rows not found in
                // GeoHierarchylist are ignored.
                UserGeoViewModel viewModel = (UserGeoViewModel)((Checkbox)sender).BindingContext;
                {
                    if (viewModel != null)
                    {
                        int index = -1;
                        index = pageModel.GeoHierarchylist.IndexOf(viewModel);
                        if (!index.Equals(-1))
                        {
                            if (((Checkbox)sender).Checked)
                            {
                                // Ids are sorted into a list by the first letter test that
                                // matches, in the order D, Z, T, A, so an id containing both "D"
                                // and "Z" goes only to DivisionList. An id matching none of the
                                // four letters is not stored anywhere.
                                if (viewModel.Id.Contains("D"))
                                {
                                    // Removing before adding means a repeated check of the same
                                    // row leaves one entry for that id, not two.
                                    pageModel.DivisionList.Remove(viewModel.Id);
                                    pageModel.DivisionList.Add(viewModel.Id);
                                }
                                else if (viewModel.Id.Contains("Z"))
                                {
                                    pageModel.ZoneList.Remove(viewModel.Id);
                                    pageModel.ZoneList.Add(viewModel.Id);
                                }
                                else if (viewModel.Id.Contains("T"))
                                {
                                    pageModel.TerritoryList.Remove(viewModel.Id);
                                    pageModel.TerritoryList.Add(viewModel.Id);
                                }
                                else if (viewModel.Id.Contains("A"))
                                {
                                    pageModel.AreaList.Remove(viewModel.Id);
                                    pageModel.AreaList.Add(viewModel.Id);
                                }
                            }
                            else
                            {
                                if (viewModel.Id.Contains("D"))
                                {
                                    pageModel.DivisionList.Remove(viewModel.Id);
                                }
                                else if (viewModel.Id.Contains("Z"))
                                {
                                    pageModel.ZoneList.Remove(viewModel.Id);
                                }
                                else if (viewModel.Id.Contains("T"))
                                {
                                    pageModel.TerritoryList.Remove(viewModel.Id);
                                }
                                else if (viewModel.Id.Contains("A"))
                                {
                                    pageModel.AreaList.Remove(viewModel.Id);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one shows an alert only when a page model is
                // bound.
                if (pageModel != null)
                {
                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "GeoHierarchyStatusChanged(Page)");
                }
            }
        }

        private void ShowSupervisorsTapped(object sender, EventArgs e)
        {
            // These two taps only flip the model flags; the checkbox visuals are expected to
            // follow through bindings.
            pageModel.IsShowSupervisors = !pageModel.IsShowSupervisors;
        }

        private void ShowNormalusersTapped(object sender, EventArgs e)
        {
            pageModel.IsShowNormalUser = !pageModel.IsShowNormalUser;
        }

        private void StatusChanged(object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            try
            {
                // The user row behind the checkbox; nothing happens unless it is in
                // AssignedUsersList and isUsersRetrived is set, so changes made while users are
                // still loading are not recorded.
                AssignAssessmentUserViewModel SelectedUser = (AssignAssessmentUserViewModel)((Xamarin.Forms.CheckBox)sender).BindingContext;
                if (SelectedUser != null)
                {
                    int index = pageModel.AssignedUsersList.IndexOf(SelectedUser);
                    int index1 = -1;
                    int index2 = -1;
                    if (!index.Equals(-1))
                    {
                        if (pageModel.isUsersRetrived)
                        {
                            // ChangedSet holds at most one entry per UserId. Any earlier entry for
                            // this user is removed and a fresh snapshot of the row is appended, so
                            // toggling a user three times leaves a single record with the latest
                            // values.
                            AssignAssessmentUserModel result = pageModel.ChangedSet.Where(x => x.UserId.Equals(SelectedUser.UserId)).FirstOrDefault();
                            if (result != null)
                            {
                                int index3 = pageModel.ChangedSet.IndexOf(result);
                                if (index3 != -1)
                                {
                                    pageModel.ChangedSet.RemoveAt(index3);
                                }
                            }
                            AssignAssessmentUserModel changeObj = new AssignAssessmentUserModel()
                            {
                                UserId = SelectedUser.UserId,
                                Status = SelectedUser.Status,
                                UserName = SelectedUser.UserName,
                                StatusId = SelectedUser.StatusId,
                                UserAssessmentId = SelectedUser.UserAssessmentId,
                                AssessmentScheduleId = SelectedUser.AssessmentScheduleId,
                                UserTypeDescription = SelectedUser.UserTypeDescription,
                                StatusDescription = SelectedUser.StatusDescription,
                                AssessmentScheduleExamId = SelectedUser.AssessmentScheduleExamId
                            };

                            pageModel.ChangedSet.Add(changeObj);

                            // AllUserslist is searched only when IsShowAllusers is true; otherwise
                            // index1 stays -1 and that list is left untouched.
                            if (pageModel.IsShowAllusers)
                            {
                                List<AssignAssessmentUserViewModel> allUserlist = new List<AssignAssessmentUserViewModel>();
                                allUserlist = pageModel.AllUserslist.Where(user => user.UserId.Equals(SelectedUser.UserId)).ToList();
                                if (allUserlist?.Count > 0)
                                {
                                    index1 = pageModel.AllUserslist.IndexOf(allUserlist[0]);
                                }
                            }

                            // The same user can appear in AssignedUsersList, AllUserslist and
                            // Teamlist as separate entries. The first match in each is located by
                            // UserId so the new Status can be written to all of them.
                            List<AssignAssessmentUserViewModel> Teamlist = new List<AssignAssessmentUserViewModel>();
                            Teamlist = pageModel.Teamlist.Where(user => user.UserId.Equals(SelectedUser.UserId)).ToList();
                            if (Teamlist?.Count > 0)
                            {
                                index2 = pageModel.Teamlist.IndexOf(Teamlist[0]);
                            }

                            if (((Xamarin.Forms.CheckBox)sender).IsChecked)
                            {
                                pageModel.AssignedUsersList[index].Status = true;
                                if (index1 != -1)
                                    pageModel.AllUserslist[index1].Status = true;
                                if (index2 != -1)
                                    pageModel.Teamlist[index2].Status = true;
                            }
                            else
                            {
                                pageModel.AssignedUsersList[index].Status = false;
                                if (index1 != -1)
                                    pageModel.AllUserslist[index1].Status = false;
                                if (index2 != -1)
                                    pageModel.Teamlist[index2].Status = false;
                            }
                            // When the page has driven select-all, the header box is recomputed.
                            // isSelectAllCalled is lowered while IsSelectAllChecked is set and
                            // raised again afterwards.
                            if (pageModel.isPageSelectAllCalled)
                            {
                                if (!((Xamarin.Forms.CheckBox)sender).IsChecked)
                                {
                                    pageModel.isSelectAllCalled = false;
                                    pageModel.IsSelectAllChecked = false;
                                    pageModel.isSelectAllCalled = true;
                                }
                                else
                                {
                                    pageModel.isSelectAllCalled = false;
                                    // A user whose Status is null makes .Value throw
                                    // InvalidOperationException, which is handled by the catch
                                    // below.
                                    List<AssignAssessmentUserViewModel> SelectedList = pageModel.AssignedUsers.Where(Selecteduser => Selecteduser.Status.Value).ToList();
                                    int? count = SelectedList?.Count();
                                    // The header box is checked only when every visible user is
                                    // selected: 3 of 3 gives true, and 2 of 3 or 0 of 3 gives
                                    // false. If AssignedUsers is null the comparison with a null
                                    // count is false.
                                    if (!count.Equals(0))
                                    {
                                        if (count.Equals(pageModel.AssignedUsers?.Count))
                                        {
                                            pageModel.IsSelectAllChecked = true;
                                        }
                                        else
                                        {
                                            pageModel.IsSelectAllChecked = false;
                                        }
                                    }
                                    else
                                    {
                                        pageModel.IsSelectAllChecked = false;
                                    }
                                    pageModel.isSelectAllCalled = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (pageModel != null)
                {
                    // Not awaited, because this handler is synchronous; the alert is started and
                    // the handler returns.
                    pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "StatusChanged(Page)");
                }
            }
        }

        private void questionTapped(object sender, ItemTappedEventArgs e)
        {
            // Cleared first so the model never holds the old question while the row's selection
            // highlight is being removed.
            pageModel.selectedQuestion = null;
            ((ListView)sender).SelectedItem = null;
            pageModel.selectedQuestion = (AssignAssessmentQuestionDetail_Result)e.Item;
        }

        private void EditQuestionTapped(object sender, EventArgs e)
        {
            // The edit and delete icons carry their question row as BindingContext, which becomes
            // selectedQuestion before the matching command runs.
            pageModel.selectedQuestion = (AssignAssessmentQuestionDetail_Result)((Image)sender).BindingContext;
            pageModel.EditQuestionCommand.Execute(string.Empty);
        }
        private void DeleteQuestionTapped(object sender, EventArgs e)
        {
            pageModel.selectedQuestion = (AssignAssessmentQuestionDetail_Result)((Image)sender).BindingContext;
            pageModel.DeleteQuestionCommand.Execute(string.Empty);
        }

        private async void AddQuestionsTapped(object sender, EventArgs e)
        {
            try
            {
                AssignAssessmentUserViewModel selectedItem = (AssignAssessmentUserViewModel)((Image)sender).BindingContext;
                // Replaces any earlier selection with a one-item list built from the tapped user
                // and marked Status true, so the add-questions popup works on that single user.
                pageModel.SelectedUsersList = new List<AssignAssessmentUserGet_Result>();
                pageModel.SelectedUsersList.Add(new AssignAssessmentUserGet_Result()
                {
                    UserId = selectedItem.UserId,
                    Status = true,
                    UserName = selectedItem.UserName,
                    UserAssessmentId = selectedItem.UserAssessmentId,
                    UserTypeDescription = selectedItem.UserTypeDescription,
                    StatusId = selectedItem.StatusId,
                    AssessmentScheduleId = selectedItem.AssessmentScheduleId,
                    AssessmentScheduleExamId = selectedItem.AssessmentScheduleExamId
                });
                pageModel.ShowSecProgressDialog(true);
                // Awaiting the short delay yields to the UI loop, so the progress dialog can
                // appear before the loads below run.
                await Task.Delay(10);
                pageModel.AddQuestionsPopup = true;
                pageModel.thirdLayoutRootOpacity = 1;
                // Both loads run without await between showing the popup and hiding the progress
                // dialog.
                pageModel.LoadAssessmentLevels();
                pageModel.LoadQuestionsList();
                pageModel.ShowSecProgressDialog(false);
            }
            catch (Exception ex)
            {
                // Reports through the page's own globalAlert field, not the model's, and includes
                // no "(Page)" suffix in the tag.
                globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "AddQuestionsTapped");
            }
        }
        #endregion
    }
}
