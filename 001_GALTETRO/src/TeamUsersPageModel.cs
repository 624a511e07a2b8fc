/*
 * Lists the current user's team members and opens reports for a chosen member. Init stores the
 * market id, then awaits OnCreate, which fetches members by the user id, market id and user-type
 * id held in preferences. OnCreate replaces TeamUsers and sets IsRecordVisible from the count.
 * ItemSelectedCommand writes the chosen member's id, names, type and picture to preferences and
 * pushes ReportsPageModel with the item as init data. ShowProgressDialog drives the same busy trio
 * as the profile page, and IsNavigated guards the back navigation.
 */
using GALTETRO.Global;
using GALTETRO.Resx;
using FreshMvvm;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GALTETRO
{
    public class TeamUsersPageModel : FreshBasePageModel
    {
        #region constructor

        public TeamUsersPageModel()
        {

        }

        #endregion

        #region variables

        public GlobalAlert globalAlert = new GlobalAlert();
        string profilePicture = string.Empty;
        /// <summary>
        /// Filled in Init, but OnCreate reads MARKETID from preferences again rather than using
        /// this field.
        /// </summary>
        int marketId;

        ObservableCollection<UserProfileViewModel> teamUsers = new ObservableCollection<UserProfileViewModel>();
        /// <summary>
        /// True while the list has entries; OnCreate sets it false when the fetched list is null or
        /// empty.
        /// </summary>
        bool isRecordVisible = true;
        public bool isNavigated;
        #endregion

        #region properties

        public string Tag_Back => globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);

        public ObservableCollection<UserProfileViewModel> TeamUsers
        {
            get { return teamUsers; }
            set
            {
                if (teamUsers != value)
                {
                    teamUsers = value;
                    this.RaisePropertyChanged("TeamUsers");
                }
            }
        }

        public bool IsRecordVisible
        {
            get { return isRecordVisible; }
            set
            {
                if (isRecordVisible != value)
                {
                    isRecordVisible = value;
                    this.RaisePropertyChanged("IsRecordVisible");
                }
            }
        }
        public bool IsNavigated
        {
            get { return isNavigated; }
            set
            {
                if (isNavigated != value)
                {
                    isNavigated = value;
                    this.RaisePropertyChanged("IsNavigated");
                }
            }
        }

        #endregion

        #region commands

        /// <summary>
        /// Same guard as the profile page's Back, except that exceptions here are swallowed with no
        /// alert.
        /// </summary>
        public Command BackCommand => new Command(async () =>
        {
            try
            {
                if (!IsNavigated)
                {
                    IsNavigated = true;
                    await CoreMethods.PopPageModel(false, true);
                }
            }
            catch (Exception ex)
            {
                IsNavigated = false;
            }
            finally
            {
                IsNavigated = false;
            }

        });

        /// <summary>
        /// When offline it clears IsNavigated, alerts and does not navigate. A null selection is
        /// ignored, and any other item must be a UserProfileViewModel, since the "as" cast is not
        /// checked for null.
        /// </summary>
        public Command ItemSelectedCommand => new Command(async (data) =>
        {
            if (!CrossConnectivity.Current.IsConnected)
            {


                IsNavigated = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, IsCatch: false, "");
                return;
            }

            if (data != null)
            {

                var selectedItem = data as UserProfileViewModel;
                // All five preferences are written before the push; the same item is also passed
                // to ReportsPageModel as init data.
                DependencyService.Get<IUserPreferences>().SetInt(Constants.TEAMUSERID, selectedItem.UserId);
                DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_FIRSTNAME, selectedItem.FirstName);
                DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_LASTNAME, selectedItem.LastName);
                DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSERTYPE, selectedItem.UserType);
                DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_PROFILEPIC, selectedItem.ProfilePicture);





                await CoreMethods.PushPageModel<ReportsPageModel>(data);

            }

        });

        #endregion

        #region methods
        public string Teammembers => globalAlert.GetLanguageText("MobileTag_ReportTeamMembers", AppResources.MobileTag_ReportTeamMembers);
        public string NoRecordsFound => globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);

        /// <summary>
        /// Awaiting OnCreate keeps the fetch after marketId is set; because Init is async void,
        /// callers do not wait for it.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            ShowProgressDialog(false);
            marketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
            await OnCreate();

        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {

                base.ViewIsAppearing(sender, e);

                IsNavigated = false;
            }
            catch (Exception ex)
            {

            }

        }

        public async Task OnCreate()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {                   
                    ShowProgressDialog(true);
                    await Task.Delay(40);
                    // All three arguments come straight from preferences at call time, not from
                    // fields.
                    List<UserProfileViewModel> users = await App.ServiceManager.GetTeamMembers(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID));

                    // The collection is replaced, not cleared. A null or empty result leaves a new
                    // empty collection and makes IsRecordVisible false; three users give a
                    // collection of three and true.
                    TeamUsers = new ObservableCollection<UserProfileViewModel>();
                    if (users?.Count > 0)
                    {
                        TeamUsers = new ObservableCollection<UserProfileViewModel>(users);

                    }
                    IsRecordVisible = TeamUsers.Count == 0 ? false : true;
                }
                else
                {
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, IsCatch: false, "");
                }
            }
            catch (Exception ex)
            {
               
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, "");
            }
            // Sits after the try/catch, so it runs after the offline alert, a successful load or a
            // handled error.
            ShowProgressDialog(false);
        }




        bool err;
        /// <summary>
        /// Private wrapper over err; a change through ActIndRunning raises "ActIndRunning" twice
        /// and "actIndRunning" once.
        /// </summary>
        bool actIndRunning
        {
            get => err;
            set
            {
                if (err == value) return;

                err = value; RaisePropertyChanged("ActIndRunning"); RaisePropertyChanged("actIndRunning");
            }
        }

        public bool ActIndRunning
        {
            get => actIndRunning;
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    this.RaisePropertyChanged("ActIndRunning");
                }
            }
        }
        decimal ett;
        /// <summary>
        /// Same pattern over the decimal ett; LayoutRootOpacity is 0.20 while busy and 1 otherwise.
        /// </summary>
        decimal layoutRootOpacity
        {
            get => ett;
            set
            {
                if (decimal.Equals(ett, value)) return;

                ett = value; RaisePropertyChanged("LayoutRootOpacity"); RaisePropertyChanged("layoutRootOpacity");
            }
        }

        public Decimal LayoutRootOpacity
        {
            get => layoutRootOpacity;
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    this.RaisePropertyChanged("LayoutRootOpacity");
                }
            }
        }

        bool layoutIsEnabled = true;
        public bool LayoutIsEnabled
        {
            get => layoutIsEnabled;

            set
            {
                if (layoutIsEnabled == value)
                    return;

                layoutIsEnabled = value;
                this.RaisePropertyChanged("LayoutIsEnabled");
            }
        }


        /// <summary>
        /// True gives indicator on, opacity 0.20 and layout disabled; false restores indicator off,
        /// opacity 1 and layout enabled. Exceptions are swallowed.
        /// </summary>
        void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show ? 0.20M : 1;
                LayoutIsEnabled = !show;
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
