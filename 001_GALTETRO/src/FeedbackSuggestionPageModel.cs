/*
 * A view model for one page with two uses: it shows or edits the feedback stored for an
 * assessment, or it takes a new suggestion with a subject and text. Init hands the navigation data
 * to OnCreate, which reads the FROMPAGE preference and picks a mode, and for feedback modes it
 * calls GetFeedback. GetFeedback loads items by level or by section, from the server when online
 * or from the local database when offline. SaveCommand checks connectivity and runs
 * SaveFeedbackOrSuggestion, which checks input with ValidateMandatory and posts it; the feedback
 * result then goes to ValidatingStatus. ShowProgressDialog switches the busy indicator, opacity
 * and enabled state of the layout.
 */
using GALTETRO.Resx;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GALTETRO
{
    public class FeedbackSuggestionPageModel : FreshBasePageModel
    {
        /// <summary>
        /// reports holds the assessment context passed in on navigation. It starts as an empty
        /// instance so its members can still be read when initData is some other type.
        /// </summary>
        ReportAndResultListingModel reports = new ReportAndResultListingModel(); public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// userId is the user whose feedback is loaded; OnCreate may replace it with the team
        /// user's id. isNavigated is a busy flag shared by BackCommand and SaveCommand, so a second
        /// tap is ignored while one command is still running.
        /// </summary>
        public string fromPage = string.Empty; int userId; public bool isSaveAdded; bool isNavigated;

        bool isEditorEnabled; bool isSuggestion;
        /// <summary>
        /// Error alerts get this prefix plus the name of the method that failed, e.g. "...-
        /// GetFeedBack".
        /// </summary>
        public string pageName = AppResources.MobileTag_Suggestions + "- ";

        #region Fields
        /// <summary>
        /// These are the default localized title and field label; Suggestions mode replaces both
        /// with the suggestions text.
        /// </summary>
        string pageTitle = App.GlobalAlertManager.GetLanguageText("Common_Feedback", AppResources.MobileTag_Feedback);
        string feedText = App.GlobalAlertManager.GetLanguageText("MobileTag_FeedBackRemarks", AppResources.MobileTag_FeedBackRemarks);
        string feedback = string.Empty; string assessmentName = string.Empty;
        string userName = App.GlobalAlertManager.GetLanguageText("Common_UserName", AppResources.Common_UserName);
        string subject = string.Empty;
        ObservableCollection<Feedback> feedbacks = new ObservableCollection<Feedback>();
        #endregion

        #region Init
        /// <summary>
        /// OnCreate is async void, so Init does not wait for it, and errors raised after OnCreate's
        /// first await are handled by OnCreate's own catch, not by the one here.
        /// </summary>
        public async override void Init(object initData)
        {
            base.Init(initData);
            try
            {
                ShowProgressDialog(false);
                OnCreate(initData);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "init");
            }
        }
        /// <summary>
        /// Ends by hiding the busy indicator, so the layout is usable again each time the page
        /// appears.
        /// </summary>
        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            try
            {
                base.ViewIsAppearing(sender, e);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
            ShowProgressDialog(false);
        }
        /// <summary>
        /// Chooses the page mode from the stored FROMPAGE value. Reports: editable feedback for the
        /// team user. Results: read-only feedback for the logged-in user. Evaluation: read-only,
        /// for the team user only when the status is "RR". Suggestions: editable subject and text,
        /// with nothing loaded. Any other value leaves the defaults: editor disabled and no data.
        /// </summary>
        async void OnCreate(object initData)
        {
            try
            {
                if (initData is ReportAndResultListingModel)
                {
                    reports = (initData as ReportAndResultListingModel);
                    AssessmentName = reports.AssessmentTitle;
                }

                fromPage = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.FROMPAGE);
                userId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID);
                // Display name is built as "last, first", e.g. LASTNAME "Smith" and FIRSTNAME
                // "Ann" give "Smith, Ann".
                Username = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.LASTNAME) + ", " + DependencyService.Get<IUserPreferences>().GetString(Global.Constants.FIRSTNAME);
                if (fromPage.Equals("Reports", StringComparison.OrdinalIgnoreCase))
                {
                    Username = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.TEAMUSER_LASTNAME) + ", " + DependencyService.Get<IUserPreferences>().GetString(Global.Constants.FIRSTNAME);
                    userId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.TEAMUSERID);
                    IsEditorEnabled = true;
                    await GetFeedback();
                }
                else if (fromPage.Equals("Results", StringComparison.OrdinalIgnoreCase))
                {
                    IsEditorEnabled = false;
                    await GetFeedback();
                }
                else if (fromPage.Equals("Evaluation", StringComparison.OrdinalIgnoreCase))
                {
                    // A status of "RR", compared ignoring case, switches both the name shown and
                    // the id used for loading to the team user.
                    if (reports.StatusDescription.Equals("RR", StringComparison.OrdinalIgnoreCase))
                    {
                        Username = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.TEAMUSER_LASTNAME) + ", " + DependencyService.Get<IUserPreferences>().GetString(Global.Constants.FIRSTNAME);
                        userId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.TEAMUSERID);
                    }

                    IsEditorEnabled = false;
                    await GetFeedback();
                }
                else if (fromPage.Equals("Suggestions", StringComparison.OrdinalIgnoreCase))
                {
                    PageTitle = globalAlert.GetLanguageText("MobileTag_Suggestions", AppResources.MobileTag_Suggestions);
                    IsEditorEnabled = true; IsSuggestion = true;
                    FeedText = globalAlert.GetLanguageText("MobileTag_Suggestions", AppResources.MobileTag_Suggestions);
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "OnCreate");
            }
        }

        /// <summary>
        /// Loads the feedback list into Feedbacks. ISLEVEL "Y" picks the level calls, keyed by
        /// LevelId; any other value picks the section calls, keyed by SectionId. Connectivity picks
        /// the server or the local database, and the local query also takes the stored offline
        /// assessment type.
        /// </summary>
        async Task GetFeedback()
        {
            try
            {
                ShowProgressDialog(true); await Task.Delay(40);
                // Starts from an empty collection, so if the fetch returns nothing or throws, the
                // page shows an empty list and not the previous items.
                Feedbacks = new ObservableCollection<Feedback>();

                List<Feedback> feedback = new List<Feedback>();
                if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISLEVEL).Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    if (CrossConnectivity.Current.IsConnected)
                        feedback = await App.ServiceManager.GetFeedbackLevel(userId, reports.AssessmentScheduleId, reports.LevelId);
                    else
                        feedback = App.LocalDBManager.GetLevelFeedbackViewModel(userId, reports.AssessmentScheduleId, reports.LevelId, DependencyService.Get<IUserPreferences>().GetString(Global.Constants.OFFLINEASSESSMENTTYPE));
                }
                else
                {
                    if (CrossConnectivity.Current.IsConnected)
                        feedback = await App.ServiceManager.GetFeedbackSection(userId, reports.AssessmentScheduleId, reports.SectionId);
                    else
                        feedback = App.LocalDBManager.GetSectionFeedbackViewModel(userId, reports.AssessmentScheduleId, reports.SectionId, DependencyService.Get<IUserPreferences>().GetString(Global.Constants.OFFLINEASSESSMENTTYPE));
                }
                // The null-conditional check means a null or empty result keeps the empty
                // collection set above.
                if (feedback?.Count > 0)
                {
                    Feedbacks = new ObservableCollection<Feedback>(feedback);
                }
                // Only a mode that began editable can be locked here: once any item already has a
                // description the editor closes. Example: three items with one description "Good"
                // gives Feedbacks.Any(...) true, so IsEditorEnabled becomes false.
                if (IsEditorEnabled)
                {
                    IsEditorEnabled = !Feedbacks.Any(c => !string.IsNullOrEmpty(c.FeedbackDescription));
                }
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetFeedBack");
            }
            ShowProgressDialog(false);
        }

        /// <summary>
        /// Saves after ValidateMandatory passes. Suggestions post the logged-in USERID, Subject,
        /// Feedback and MARKETID and are checked here against "SUCCESS". Feedback posts the whole
        /// Feedbacks list with TEAMUSERID, the schedule id, USERID and CHOOSENLANGUAGE, by level or
        /// by section as ISLEVEL says, and the reply goes to ValidatingStatus.
        /// </summary>
        async Task SaveFeedbackOrSuggestion()
        {
            try
            {
                if (await ValidateMandatory())
                {
                    if (IsSuggestion)
                    {
                        var status = await App.ServiceManager.SaveSuggestions(DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID),
                            Subject, Feedback, DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID));
                        // The match ignores case; any other reply string is shown to the user as
                        // the message, and the page stays open.
                        if (status.Equals("SUCCESS", StringComparison.OrdinalIgnoreCase))
                        {
                            IsEditorEnabled = false;
                            var SuccessMessage = globalAlert.GetLanguageText("MobileTag_Suggestionsubmittedsuccessfully", AppResources.MobileTag_Suggestionsubmittedsuccessfully);
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, SuccessMessage, StaticLanguageTags.Ok, this);
                            await CoreMethods.PopPageModel(false, true);
                        }
                        else
                        {
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, status, StaticLanguageTags.Ok, this);
                        }
                    }
                    else
                    {
                        string status;
                        if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISLEVEL).Equals("Y", StringComparison.OrdinalIgnoreCase))
                        {
                            status = await App.ServiceManager.SaveFeedbackLevel(Feedbacks.ToList(), DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.TEAMUSERID), reports.AssessmentScheduleId, DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.CHOOSENLANGUAGE));
                        }
                        else
                        {
                            status = await App.ServiceManager.SaveFeedbackSection(Feedbacks.ToList(), DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.TEAMUSERID), reports.AssessmentScheduleId, DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.CHOOSENLANGUAGE));
                        }
                        // ValidatingStatus is async void, so this call returns at its first await;
                        // the save command can then finish and hide the progress while the result
                        // alert is still open.
                        ValidatingStatus(status);
                    }
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "SaveFeedbackOrSuggestion");
            }
        }
        /// <summary>
        /// On a "Success" reply (any case) it closes the editor, stores ISFEEDBACKAVAILABLE = "Y",
        /// shows the saved message and pops the page once the alert is dismissed. Any other reply
        /// is shown as is.
        /// </summary>
        public async void ValidatingStatus(string Status)
        {
            try
            {
                if (Status.Equals("Success", StringComparison.OrdinalIgnoreCase))
                {
                    IsEditorEnabled = false; DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISFEEDBACKAVAILABLE, "Y");
                    var SuccessMessage = globalAlert.GetLanguageText("MobileTag_Feedbacksaved", AppResources.MobileTag_Feedbacksaved);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, SuccessMessage, StaticLanguageTags.Ok, this);
                    await CoreMethods.PopPageModel(false, true);
                }
                else
                {
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Status, StaticLanguageTags.Ok, this);
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ValidatingStatus");
            }
        }

        /// <summary>
        /// Suggestion mode lists every empty required field, subject and then text, one per line as
        /// BULLET plus the label, and fails if the list is not empty. Feedback mode passes as soon
        /// as any item has a non-empty description. It fails with a prompt when all are empty, and
        /// also when Feedbacks has no items.
        /// </summary>
        async Task<bool> ValidateMandatory()
        {
            try
            {
                if (IsSuggestion)
                {
                    string MandotaryField = string.Empty;
                    if (string.IsNullOrEmpty(Subject))
                        MandotaryField += string.Format("{0} {1}\n", Global.Constants.BULLET, Notification_Subject);
                    if (string.IsNullOrEmpty(Feedback))
                    {
                        var feed = globalAlert.GetLanguageText("MobileTag_Suggestions", AppResources.MobileTag_Suggestions);
                        MandotaryField += string.Format("{0} {1}\n", Global.Constants.BULLET, FeedText);
                    }
                    if (!string.IsNullOrEmpty(MandotaryField))
                    {
                        var EnterFollowingFields = globalAlert.GetLanguageText("MobileTag_Enterthefollowingfields", AppResources.MobileTag_Enterthefollowingfields);
                        // The [VAR1] placeholder in the localized prompt is replaced by a newline
                        // followed by the bullet list, so the missing fields appear under the
                        // prompt text.
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, EnterFollowingFields.Replace("[VAR1]", "[T_VAR1]").Replace("[T_VAR1]", string.Format("\n{0}", MandotaryField)),
                            StaticLanguageTags.Ok, this);
                        return false;
                    }
                }
                else
                {
                    foreach (var status in Feedbacks.Select(c => c.FeedbackDescription).ToList())
                    {
                        if (!string.IsNullOrEmpty(status))
                        {
                            return true;
                        }
                    }
                    var ProvideaFeedback = globalAlert.GetLanguageText("MobileTag_Pleaseprovideafeedbacktosave", AppResources.MobileTag_Pleaseprovideafeedbacktosave);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ProvideaFeedback, StaticLanguageTags.Ok, this);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ValidateMandator");
                return false;
            }
        }
        #endregion

        #region Renaming Properties To Cultural Text
        /// <summary>
        /// Each read looks up the localized text, using the resource string as the fallback.
        /// </summary>
        public string Tag_Back { get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); } }
        #endregion
        #region properties

        /// <summary>
        /// These setters return early when the value is unchanged, so bound views are notified only
        /// on a real change; strings are compared ordinally.
        /// </summary>
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                if (string.Equals(pageTitle, value, StringComparison.Ordinal))
                    return;
                pageTitle = value;
                RaisePropertyChanged();
            }
        }
        public string FeedText
        {
            get { return feedText; }
            set
            {
                if (string.Equals(feedText, value, StringComparison.Ordinal))
                    return;
                feedText = value;
                RaisePropertyChanged();
            }
        }
        public string Feedback
        {
            get { return feedback; }
            set
            {
                if (string.Equals(feedback, value, StringComparison.Ordinal))
                    return;
                feedback = value;
                RaisePropertyChanged();
            }
        }
        public bool IsEditorEnabled
        {
            get { return isEditorEnabled; }
            set
            {
                if (isEditorEnabled == value)
                    return;
                isEditorEnabled = value;
                RaisePropertyChanged();
            }
        }
        public string AssessmentName
        {
            get { return assessmentName; }
            set
            {
                if (string.Equals(assessmentName, value, StringComparison.Ordinal))
                    return;
                assessmentName = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Unlike the other string properties, this compares ignoring case, so a value that differs
        /// only in case is not stored and raises no change.
        /// </summary>
        public string Username
        {
            get { return userName; }
            set
            {
                if (!userName.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    userName = value;
                    RaisePropertyChanged();
                }
            }
        }
        public string Subject
        {
            get { return subject; }
            set
            {
                if (!string.Equals(subject, value, StringComparison.Ordinal))
                {
                    subject = value;
                    RaisePropertyChanged();
                }
            }
        }
        public bool IsSuggestion
        {
            get { return isSuggestion; }
            set
            {
                if (!isSuggestion.Equals(value))
                {
                    isSuggestion = value;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Compared by reference: assigning a new collection always notifies the view, even when it
        /// holds the same items.
        /// </summary>
        public ObservableCollection<Feedback> Feedbacks
        {
            get { return feedbacks; }
            set
            {
                if (feedbacks != value)
                {
                    feedbacks = value;
                    RaisePropertyChanged();
                }
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// The expression body builds a new Command on each read of the property. When
        /// App.IsfromNavigation is set, it resets MARKETID to 0 and pushes the home page; otherwise
        /// it pops this page. The finally block clears isNavigated on every path.
        /// </summary>
        public Command BackCommand => new Command(async () =>
        {
            try
            {
                if (!isNavigated)
                {
                    isNavigated = true;
                    if (App.IsfromNavigation)
                    {
                        DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.MARKETID, 0);
                        await CoreMethods.PushPageModel<HomePageModel>(false);
                    }
                    else
                    {
                        await CoreMethods.PopPageModel(false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                isNavigated = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
            }
            finally { isNavigated = false; }
        });

        /// <summary>
        /// When offline it shows the network alert and returns before showing progress; finally
        /// still clears isNavigated, but the ShowProgressDialog(false) after it is skipped, and the
        /// indicator was never shown on that path.
        /// </summary>
        public Command SaveCommand => new Command(async () =>
        {
            try
            {
                if (!isNavigated)
                {
                    isNavigated = true;
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this);
                        return;
                    }
                    ShowProgressDialog(true);
                    await Task.Delay(40);
                    await SaveFeedbackOrSuggestion();
                }
            }
            catch (Exception ex)
            {
                isNavigated = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "saveCommand");
            }
            finally { isNavigated = false; }
            // Hides the indicator once the save path returns. Because ValidatingStatus is not
            // awaited, this can run before its alert closes.
            ShowProgressDialog(false);
        });
        #endregion
        bool isActIndicatorRunning;
        /// <summary>
        /// The lower-case property holds the value and raises change for both spellings, so
        /// bindings to either name update. ActIndRunning reads and writes through it.
        /// </summary>
        public bool actIndRunning
        {
            get { return isActIndicatorRunning; }
            set
            {
                if (isActIndicatorRunning == value)
                    return;
                isActIndicatorRunning = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("actIndRunning");
            }
        }
        public bool ActIndRunning
        {
            get
            {
                return actIndRunning;
            }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged();
                }
            }
        }
        decimal rootOpacity;
        /// <summary>
        /// Same pair pattern as actIndRunning: this one holds the opacity and raises change under
        /// both names, and LayoutRootOpacity goes through it.
        /// </summary>
        public decimal layoutRootOpacity
        {
            get { return rootOpacity; }
            set
            {
                if (decimal.Equals(rootOpacity, value))
                    return;
                rootOpacity = value;
                RaisePropertyChanged("LayoutRootOpacity");
                RaisePropertyChanged("layoutRootOpacity");
            }
        }
        public decimal LayoutRootOpacity
        {
            get
            {
                return layoutRootOpacity;
            }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts true so the layout is interactive before any progress call.
        /// </summary>
        bool layoutIsEnabled = true;
        public bool LayoutIsEnabled
        {
            get { return layoutIsEnabled; }
            set
            {
                if (layoutIsEnabled == value)
                    return;
                layoutIsEnabled = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// show true gives indicator on, opacity 0.2 and layout disabled; show false gives
        /// indicator off, opacity 1 and layout enabled. Any exception from the setters or bindings
        /// is swallowed, so callers can use this from error handlers.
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

        /// <summary>
        /// Localized labels for the view, looked up on every read with the resource string as
        /// fallback; Notification_Subject also names the subject field in the validation list.
        /// </summary>
        public string User_UserName { get { return globalAlert.GetLanguageText("Common_UserName", AppResources.Common_UserName); } }
        public string Notification_Subject { get { return globalAlert.GetLanguageText("Common_Subject", AppResources.Common_Subject); } }
        public string Submit { get { return globalAlert.GetLanguageText("Common_Submit", AppResources.Common_Submit); } }
        public string Common_Cancel { get { return globalAlert.GetLanguageText("Common_Cancel", AppResources.Common_Cancel); } }
        public string Tag_AssessmentName { get { return globalAlert.GetLanguageText("MobileTag_AssessmentName", AppResources.MobileTag_AssessmentName); } }
    }
}
