/*
 * Drives the skill set screen, which can show the signed-in user's own skills, a list of team
 * members, or both as tabs. Init reads user, market and user type ids from preferences and calls
 * GetuserPrivilegeDetails. The privilege codes MOBMYSKILLS and MOBTEAMSKILL then decide which tabs
 * are built and which list loads first. LoadMySkills and LoadTeamSkills fill private master lists
 * and publish copies to MySkillsBind and TeamSkillsBind, which SearchText and SearchSkillText
 * filter. When MySkillsTabCommand gets a team member, userId becomes that member's id until
 * LoadMySkills reads the signed-in user's id back from preferences.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using GALTETRO.Resx;
using FreshMvvm;
using Plugin.Connectivity;
using Xamarin.Forms;
using static GALTETRO.Global.Constants;
using Xamarin.Essentials;
using static GALTETRO.Global.Helpers.ObjectsExtension;

namespace GALTETRO
{
    /// <summary>
    /// For Screen- SkillSetView
    /// </summary>
    public class SkillSetViewPageModel : FreshBasePageModel
    {
        #region Global Declaration

        /// <summary>
        /// Supplies localized label text and shows error alerts; pageName gives the context label
        /// for those alerts.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        public string pageName = AppResources.Common_MyLearning + "- ";
        /// <summary>
        /// Guard for BackCommand. ViewIsAppearing and BackCommand's finally block clear it.
        /// </summary>
        public bool isNavigated = false;
        public bool isPageAppearStarted = false;

        /// <summary>
        /// Master list that SearchText filters. Filtering reads this list, not MySkillsBind, so
        /// clearing the search text brings all rows back.
        /// </summary>
        List<SkillSetViewModel> list_MySkills = new List<SkillSetViewModel>();
        /// <summary>
        /// Master list of team members that SearchSkillText filters by UserName.
        /// </summary>
        List<UserProfileViewModel> list_TeamSkills = new List<UserProfileViewModel>();
        /// <summary>
        /// The last team member passed to MySkillsTabCommand.
        /// </summary>
        UserProfileViewModel user = new UserProfileViewModel();

        /// <summary>
        /// Set from the privilege codes in GetuserPrivilegeDetails. They are plain fields, so
        /// changing them raises no notification.
        /// </summary>
        public bool MySkillVisible = false;
        public bool TeamSkillVisible = false;

        /// <summary>
        /// userId starts as the signed-in user's id, but MySkillsTabCommand can put in a team
        /// member's id until LoadMySkills resets it. marketID also comes from preferences.
        /// </summary>
        public int userId, marketID, userType, userTypeId;
        #endregion
        #region Bindable properties
        bool _ShowRecord;
        /// <summary>
        /// GetuserPrivilegeDetails sets this true when any privileges come back. It sets it false
        /// again when neither skill code is among them.
        /// </summary>
        public bool ShowRecord
        {
            get { return _ShowRecord; }
            set
            {
                if (_ShowRecord != value)
                {
                    _ShowRecord = value;
                    RaisePropertyChanged(nameof(ShowRecord));
                }
            }
        }

        ObservableCollection<AssesmentViewModel> _tabs = new ObservableCollection<AssesmentViewModel>();
        /// <summary>
        /// Holds one or two tab entries, and the first entry is the selected one.
        /// GetuserPrivilegeDetails assigns a fresh collection each time.
        /// </summary>
        public ObservableCollection<AssesmentViewModel> Tabs
        {
            get { return _tabs; }
            set
            {
                if (_tabs != value)
                {
                    _tabs = value;
                    RaisePropertyChanged(nameof(Tabs));
                }
            }
        }

        public string Tag_Back
        {
            get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); }
        }

        ObservableCollection<DocumentManagement> documents = new ObservableCollection<DocumentManagement>();
        public ObservableCollection<DocumentManagement> Documents
        {
            get
            { return documents; }
            set
            {
                if (documents != value)
                {
                    documents = value;
                    RaisePropertyChanged(nameof(Documents));
                }
            }
        }

        ObservableCollection<SubDocumentManagement> subDocuments = new ObservableCollection<SubDocumentManagement>();
        public ObservableCollection<SubDocumentManagement> SubDocuments
        {
            get
            { return subDocuments; }
            set
            {
                if (subDocuments != value)
                {
                    subDocuments = value;
                    RaisePropertyChanged(nameof(SubDocuments));
                }
            }
        }

        /// <summary>
        /// Public field behind MySkillsBind. Writing it directly raises no property change, unlike
        /// the property.
        /// </summary>
        public ObservableCollection<SkillSetViewModel> mySkillsBind = new ObservableCollection<SkillSetViewModel>();

        public ObservableCollection<UserProfileViewModel> teamSkillsBind = new ObservableCollection<UserProfileViewModel>();

        bool isNoRecordVisible;
        /// <summary>
        /// Shows the no-records message. The load methods set it from whether the fetched list has
        /// any items.
        /// </summary>
        public bool IsNoRecordVisible
        {
            get { return isNoRecordVisible; }
            set
            {
                if (isNoRecordVisible != value)
                {
                    isNoRecordVisible = value;
                    this.RaisePropertyChanged(nameof(IsNoRecordVisible));

                }
            }
        }

        bool isMySkillsTabVisible;
        public bool IsMySkillsTabVisible
        {
            get { return isMySkillsTabVisible; }
            set
            {
                if (isMySkillsTabVisible != value)
                {
                    isMySkillsTabVisible = value;
                    this.RaisePropertyChanged(nameof(IsMySkillsTabVisible));

                }
            }
        }

        bool isTeamSkillsTabVisible;
        public bool IsTeamSkillsTabVisible
        {
            get { return isTeamSkillsTabVisible; }
            set
            {
                if (isTeamSkillsTabVisible != value)
                {
                    isTeamSkillsTabVisible = value;
                    this.RaisePropertyChanged(nameof(IsTeamSkillsTabVisible));

                }
            }
        }

        bool isMySkillsVisible;
        /// <summary>
        /// IsMySkillsVisible and IsTeamSkillsVisible are set as an opposite pair to pick which list
        /// panel shows.
        /// </summary>
        public bool IsMySkillsVisible
        {
            get { return isMySkillsVisible; }
            set
            {
                if (isMySkillsVisible != value)
                {
                    isMySkillsVisible = value;
                    this.RaisePropertyChanged(nameof(IsMySkillsVisible));

                }
            }
        }

        bool isTeamSkillsVisible;
        public bool IsTeamSkillsVisible
        {
            get { return isTeamSkillsVisible; }
            set
            {
                if (isTeamSkillsVisible != value)
                {
                    isTeamSkillsVisible = value;
                    this.RaisePropertyChanged(nameof(IsTeamSkillsVisible));

                }
            }
        }

        /// <summary>
        /// Read once when the page model is built, from App.GlobalAlertManager. The label
        /// properties further down instead look up their text on every get.
        /// </summary>
        string pageTitle = App.GlobalAlertManager.GetLanguageText("Common_SkillSetView", AppResources.SkillSetView);
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                if (string.Equals(pageTitle, value, StringComparison.Ordinal))
                    return;
                pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }

        public ObservableCollection<SkillSetViewModel> MySkillsBind
        {
            get { return mySkillsBind; }
            set
            {
                // The static object.Equals compares these collections by reference, so assigning a
                // new collection with the same items still raises the change.
                if (Equals(mySkillsBind, value))
                    return;
                mySkillsBind = value;
                RaisePropertyChanged(nameof(MySkillsBind));
            }
        }

        public ObservableCollection<UserProfileViewModel> TeamSkillsBind
        {
            get { return teamSkillsBind; }
            set
            {
                if (Equals(teamSkillsBind, value))
                    return;
                teamSkillsBind = value;
                RaisePropertyChanged(nameof(TeamSkillsBind));
            }
        }

        string searchText = string.Empty;
        /// <summary>
        /// Filters list_MySkills by a case-insensitive substring match on SkillPoolName. For
        /// example, "net" keeps "DotNet" and "Network". An empty string matches every item, which
        /// restores the full list. The value must not be null, because it is lowered before
        /// matching. The busy overlay is shown around the filter.
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                if (string.Equals(searchText, value, StringComparison.Ordinal))
                    return;

                if (searchText != value)
                {
                    ShowProgressDialog(true);
                    var filtered_List = list_MySkills.Where<SkillSetViewModel>(user => user.SkillPoolName.ToLower().Contains(value.ToLower())).ToList();
                    MySkillsBind = new ObservableCollection<SkillSetViewModel>(filtered_List);
                    searchText = value;
                    ShowProgressDialog(false);
                    RaisePropertyChanged(nameof(SearchText));
                }
            }
        }

        string searchSkillText = string.Empty;
        /// <summary>
        /// Same filter as SearchText, but over list_TeamSkills and matching on UserName, with the
        /// result put in TeamSkillsBind.
        /// </summary>
        public string SearchSkillText
        {
            get { return searchSkillText; }
            set
            {
                if (string.Equals(searchSkillText, value, StringComparison.Ordinal))
                    return;

                if (searchSkillText != value)
                {
                    ShowProgressDialog(true);
                    var filtered_List = list_TeamSkills.Where<UserProfileViewModel>(user => user.UserName.ToLower().Contains(value.ToLower())).ToList();
                    TeamSkillsBind = new ObservableCollection<UserProfileViewModel>(filtered_List);
                    searchSkillText = value;
                    ShowProgressDialog(false);
                    RaisePropertyChanged(nameof(SearchSkillText));
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// A second tap is dropped while PopPageModel is awaited, and the finally block clears the
        /// flag in every case.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            await CoreMethods.PopPageModel(false, true);
                        }

                    }
                    catch (System.Exception exception)
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        isNavigated = false;
                    }
                });
            }
        }

        /// <summary>
        /// Clears the bound list first so old rows vanish before the reload. When the parameter is
        /// a UserProfileViewModel, userId becomes that member's id and the skills panel shows. With
        /// no parameter, the own-skills panel shows and the empty state is hidden.
        /// </summary>
        public Command MySkillsTabCommand
        {
            get
            {
                return new Command(async (data) =>
                {
                    try
                    {
                        MySkillsBind.Clear();

                        if (!data.IsNullOrEmpty())
                        {
                            if (data is UserProfileViewModel)
                            {
                                user = data as UserProfileViewModel;
                                userId = user.UserId;
                                marketID = DependencyService.Get<IUserPreferences>().GetInt(MARKETID);
                                IsMySkillsVisible = true;
                                IsTeamSkillsVisible = false;
                            }
                        }
                        else
                        {
                            IsMySkillsVisible = true;
                            IsTeamSkillsVisible = false;
                            IsNoRecordVisible = false;
                        }

                        // Starts LoadMySkills on a long-running task. Because LoadMySkills is
                        // async void, the await returns once the load has started, not when its
                        // data arrives.
                        await Task.Factory.StartNew(async () => { LoadMySkills(); }, TaskCreationOptions.LongRunning);
                    }
                    catch (System.Exception)
                    {
                    }
                });
            }
        }

        public Command TeamSkillsTabCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Hides the empty state and switches panels before the reload, and clears
                        // the bound team list so old rows vanish.
                        IsNoRecordVisible = false;
                        IsTeamSkillsVisible = true;
                        IsMySkillsVisible = false;
                        TeamSkillsBind.Clear();

                        // Same launch pattern as MySkillsTabCommand. LoadTeamSkills is async void,
                        // so this await does not wait for its results.
                        await Task.Factory.StartNew(async () => { LoadTeamSkills(); }, TaskCreationOptions.LongRunning);
                    }
                    catch (System.Exception)
                    {

                    }
                });
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// On initialize of this screen
        /// </summary>
        /// <param name="initData"></param>
        public override async void Init(object initData)
        {
            base.Init(initData);
            try
            {
                ShowProgressDialog(false);
                //Get user related details from user preference
                userId = DependencyService.Get<IUserPreferences>().GetInt(USERID);
                marketID = DependencyService.Get<IUserPreferences>().GetInt(MARKETID);
                // userType and userTypeId both read USERTYPEID, so they hold the same value.
                userType = DependencyService.Get<IUserPreferences>().GetInt(USERTYPEID);
                userTypeId = DependencyService.Get<IUserPreferences>().GetInt(USERTYPEID);

                // GetuserPrivilegeDetails is async void, so Init carries on before the privilege
                // request finishes.
                GetuserPrivilegeDetails();

                ShowProgressDialog(false);
            }
            catch (System.Exception exception)
            {
                // Shows the empty state when reading preferences or starting the privilege load
                // throws.
                IsNoRecordVisible = true;
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                // Resets the back guard and the busy overlay each time the page shows.
                isNavigated = false;
                ShowProgressDialog(false);
            }
            catch (System.Exception exception)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }

        /// <summary>
        /// Gets the Feature privileges for this user
        /// </summary>
        public async void GetuserPrivilegeDetails()
        {
            try
            {
                // Privileges are fetched for the current userId and marketID. An empty list leaves
                // both tabs hidden and ShowRecord false.
                var list = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketID);
                if (list.Count > 0)
                {
                    ShowRecord = true;
                    // The lookup returns the code only when it exists, so this only tests whether
                    // MOBMYSKILLS appears in the list. The same holds for MOBTEAMSKILL below.
                    var skill = list.Where(x => x.Code == "MOBMYSKILLS").Select(x => x.Code).FirstOrDefault();
                    if (!(skill.IsNullOrEmpty()) && skill.Equals("MOBMYSKILLS"))
                    {
                        MySkillVisible = true;
                    }
                    else
                    {
                        MySkillVisible = false;
                    }

                    var teamskill = list.Where(x => x.Code == "MOBTEAMSKILL").Select(x => x.Code).FirstOrDefault();
                    if (!(teamskill.IsNullOrEmpty()) && teamskill.Equals("MOBTEAMSKILL"))
                    {
                        TeamSkillVisible = true;
                    }
                    else
                    {
                        TeamSkillVisible = false;
                    }

                    // With both codes, two tabs are built with My Skills selected, and own skills
                    // load. With only one code, one tab is built and its list loads. With neither
                    // code, ShowRecord goes back to false and no list loads.
                    if (MySkillVisible && TeamSkillVisible)
                    {
                        Tabs = new ObservableCollection<AssesmentViewModel>
                        {
                            new AssesmentViewModel {TabName = MySkills, TabSelected=true},
                            new AssesmentViewModel {TabName = TeamSkills, TabSelected=false }
                        };

                        IsMySkillsVisible = true;
                        IsTeamSkillsVisible = false;
                        IsNoRecordVisible = false;
                        LoadMySkills();
                    }
                    else if (MySkillVisible)
                    {
                        Tabs = new ObservableCollection<AssesmentViewModel>
                        {
                            new AssesmentViewModel {TabName = MySkills, TabSelected=true}
                        };

                        IsMySkillsVisible = true;
                        IsTeamSkillsVisible = false;
                        IsNoRecordVisible = false;
                        LoadMySkills();
                    }
                    else if (TeamSkillVisible)
                    {
                        Tabs = new ObservableCollection<AssesmentViewModel>
                        {
                            new AssesmentViewModel {TabName = TeamSkills, TabSelected=true }
                        };

                        IsMySkillsVisible = false;
                        IsTeamSkillsVisible = true;
                        IsNoRecordVisible = false;
                        LoadTeamSkills();
                    }
                    else
                    {
                        ShowRecord = false;
                        MySkillVisible = false;
                        TeamSkillVisible = false;
                    }
                }
                else
                {
                    ShowRecord = false;
                    MySkillVisible = false;
                    TeamSkillVisible = false;
                }
            }
            catch (System.Exception exception)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "GetuserPrivilegeDetails");
            }
        }

        /// <summary>
        /// Replaces the master list, then fetches skills for userId and the market id read fresh
        /// from preferences. Offline, nothing is fetched and MySkillsBind is left as it is. A null
        /// or empty result shows the empty state but also leaves MySkillsBind unchanged. Exceptions
        /// are discarded.
        /// </summary>
        public async void LoadMySkills()
        {
            try
            {
                list_MySkills = new List<SkillSetViewModel>();

                if (CrossConnectivity.Current.IsConnected)
                {
                    list_MySkills = await App.ServiceManager.GetUserSkillSetData(new object[] { userId, DependencyService.Get<IUserPreferences>().GetInt(MARKETID) });

                    if(list_MySkills?.Count > 0)
                    {
                        MySkillsBind = new ObservableCollection<SkillSetViewModel>(list_MySkills);
                        IsNoRecordVisible = false;
                    }
                    else
                    {
                        IsNoRecordVisible = true;
                    }

                    // Reads the ids back from preferences after the fetch. This undoes a team
                    // member id set by MySkillsTabCommand, but only in the connected branch.
                    userId = DependencyService.Get<IUserPreferences>().GetInt(USERID);
                    marketID = DependencyService.Get<IUserPreferences>().GetInt(MARKETID);
                    userType = DependencyService.Get<IUserPreferences>().GetInt(USERTYPEID);
                }
            }
            catch (System.Exception )
            {
            }
        }

        /// <summary>
        /// Online, it fetches team members by userId, market id and userType and shows the empty
        /// state when none come back. Offline, it reads them from the local database and binds them
        /// without setting the empty state.
        /// </summary>
        public async void LoadTeamSkills()
        {
            try
            {
                IsNoRecordVisible = false;
                list_TeamSkills = new List<UserProfileViewModel>();
                if (CrossConnectivity.Current.IsConnected)
                {
                    list_TeamSkills = await App.ServiceManager.GetTeamMembers(new object[] { userId, DependencyService.Get<IUserPreferences>().GetInt(MARKETID), userType });

                    // The null-conditional check handles a null service reply: null?.Count > 0 is
                    // false, so the empty state shows.
                    if (list_TeamSkills?.Count > 0)
                    {
                        TeamSkillsBind = new ObservableCollection<UserProfileViewModel>(list_TeamSkills);
                        IsNoRecordVisible = false;
                    }
                    else
                    {
                        IsNoRecordVisible = true;
                    }

                }
                else
                {
                    list_TeamSkills = App.LocalDBManager.GetTeamMembersViewModel(userId, userType);
                    TeamSkillsBind = new ObservableCollection<UserProfileViewModel>(list_TeamSkills);
                }
            }
            catch (System.Exception )
            {
            }
        }
        #endregion

        #region private members

        bool isActIndRunning;
        decimal layoutOpacity;
        bool layoutIsEnabled = true;

        #endregion

        #region bindings

        /// <summary>
        /// Private inner setter that raises both property names. ActIndRunning wraps it the same
        /// way as in the settings page.
        /// </summary>
        bool actIndRunning
        {
            get { return isActIndRunning; }
            set
            {
                if (isActIndRunning != value)
                {
                    isActIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                    RaisePropertyChanged(nameof(actIndRunning));
                }
            }
        }

        public bool ActIndRunning
        {
            get { return actIndRunning; }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                }
            }
        }

        /// <summary>
        /// decimal.Equals compares by value, so a value that is already equal raises no
        /// notification.
        /// </summary>
        decimal layoutRootOpacity
        {
            get { return layoutOpacity; }
            set
            {
                if (!decimal.Equals(layoutOpacity, value))
                {
                    layoutOpacity = value;
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                    RaisePropertyChanged(nameof(layoutRootOpacity));
                }
            }
        }

        public decimal LayoutRootOpacity
        {
            get { return layoutRootOpacity; }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                }
            }
        }

        public bool LayoutIsEnabled
        {
            get { return layoutIsEnabled; }
            set
            {
                if (layoutIsEnabled != value)
                {
                    layoutIsEnabled = value;
                    RaisePropertyChanged(nameof(LayoutIsEnabled));
                }
            }
        }

        /// <summary>
        /// Busy means the indicator is on, opacity is 0.2 and the layout is disabled; not busy
        /// restores 1 and enabled. Exceptions from the setters are ignored.
        /// </summary>
        void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show ? 0.2m : 1;
                LayoutIsEnabled = !show;
            }
            catch (Exception)
            {
            }
        }

        public string Tag_Search
        {
            // Pads the localized search text with one space on each side.
            get { return " " + globalAlert.GetLanguageText("Common_Search", AppResources.Search) + " "; }
        }

        public string Common_Back { get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); } }
        public string NoRecordsFound { get { return globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound); } }
        /// <summary>
        /// These two labels also serve as the tab names that GetuserPrivilegeDetails puts into
        /// Tabs.
        /// </summary>
        public string MySkills { get { return globalAlert.GetLanguageText("Common_MySkills", AppResources.MySkills); } }
        public string TeamSkills { get { return globalAlert.GetLanguageText("Common_TeamSkills", AppResources.TeamSkills); } }

        #endregion
    }
}
