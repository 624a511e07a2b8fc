/*
 * Shows the attachment list for one schedule id. Init parses the id from the navigation data and
 * calls GetScheduledAttachments, which checks connectivity, fetches the list through
 * App.ServiceManager and replaces AttachmentCollection. The collection setter keeps HasRecords in
 * step with the count, so the view can switch between the list and the no-attachments text.
 * ShowProgressDialog brackets each load by dimming and disabling the layout, and BackCommand
 * refuses to navigate while the layout is disabled. RefreshCommand reruns the same load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FreshMvvm;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GALTETRO
{
    public class AttachmentDetailsPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Starts at -1 but Init always overwrites it, because TryParse writes its out value even
        /// when parsing fails.
        /// </summary>
        int scheduleId = -1;

        /// <summary>
        /// Set while a back navigation is running so repeated taps don't pop twice. The finally
        /// block in BackCommand clears it.
        /// </summary>
        bool isNavigated;
        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Prefix for the context string passed with error alerts: the resource text followed by "-
        /// " and then a method name, such as "Init".
        /// </summary>
        public string pageName = (GALTETRO.Resx.AppResources.AttachemntDetails +"- ");

        ObservableCollection<AssessmentAttachmentGet_Result> attachmentCollection = new ObservableCollection<AssessmentAttachmentGet_Result>();
        /// <summary>
        /// Localised title looked up once, at construction, using the given key and resource
        /// default.
        /// </summary>
        string pageTitle = App.GlobalAlertManager.GetLanguageText("Common_AssessmentAttachments", GALTETRO.Resx.AppResources.Common_AssessmentAttachments);
        bool layoutIsEnabled = true;

        bool hasRecords;
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                // Null initData becomes "", so TryParse fails and scheduleId becomes 0. A string
                // of "42" gives 42.
                Int32.TryParse(initData?.ToString() ?? "", out scheduleId);
                // Not awaited: GetScheduledAttachments is async void, so Init returns once the
                // load reaches its first await. Errors from the load are reported inside that
                // method, not in the catch here.
                GetScheduledAttachments();
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }
        #region Methods
        async void GetScheduledAttachments()
        {
            try
            {
                ShowProgressDialog(true);
                // Short pause after switching on the progress state, before the connectivity check
                // and the service call.
                await Task.Delay(100);
                if (CrossConnectivity.Current.IsConnected)
                {
                    List<AssessmentAttachmentGet_Result> objAttachment = await App.ServiceManager.GetAssessmentAttachment(scheduleId);
                    // A null result and an empty result both produce a new empty collection.
                    // HasRecords then becomes false instead of the previous list staying bound.
                    if (objAttachment?.Count > 0)
                    {
                        AttachmentCollection = new ObservableCollection<AssessmentAttachmentGet_Result>(objAttachment);
                    }
                    else
                    {
                        AttachmentCollection = new ObservableCollection<AssessmentAttachmentGet_Result>();
                    }
                }
                else
                    await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                // Progress state is cleared on both the online and the offline path. The catch
                // clears it as well, so a failed call does not leave the layout disabled.
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetScheduledAttachments");
            }
        }
        #endregion
        #region Properties
        public Command BackCommand
        {
            get
            {
                // Each read of the property builds a new Command instance.
                return new Command(async () =>
                {
                    try
                    {
                        // Ignored while a load has the layout disabled or while a pop is already
                        // under way.
                        if (isNavigated == false && LayoutIsEnabled == true)
                        {
                            isNavigated = true;
                            await CoreMethods.PopPageModel(false, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        // Runs after both the success and the failure path, so the guard reopens
                        // once the pop completes.
                        isNavigated = false;
                    }
                });
            }
        }

        public Command RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        GetScheduledAttachments();
                    }
                    catch (Exception ex)
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "RefreshCommand");
                    }
                });
            }
        }

        #endregion

        #region StaticLanguageTags

        public string Tag_Back { get { return globalAlert.GetLanguageText("Common_Back", GALTETRO.Resx.AppResources.Common_Back); } }
        public ObservableCollection<AssessmentAttachmentGet_Result> AttachmentCollection
        {
            get { return attachmentCollection; }
            set
            {
                // For these collections Equals compares references, so assigning the same instance
                // skips both the HasRecords update and the notification.
                if (Equals(attachmentCollection, value))
                    return;
                // Requires a non-null value. HasRecords is recomputed before the field changes: a
                // list of 3 makes it true and an empty list makes it false.
                HasRecords = value.Count > 0;
                if (attachmentCollection != value)
                {
                    attachmentCollection = value;
                    RaisePropertyChanged("AttachmentCollection");
                }
            }
        }

        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                if (pageTitle != value)
                {
                    pageTitle = value;
                    RaisePropertyChanged("PageTitle");
                }
            }
        }


        #endregion
        #region Controls
        public bool HasRecords
        {
            get { return hasRecords; }
            set
            {
                if (hasRecords != value)
                {
                    hasRecords = value;
                    RaisePropertyChanged("HasRecords");
                }
            }
        }
        /// <summary>
        /// Reads and writes isActIndRunning and raises change events for both spellings, so
        /// bindings to either name update.
        /// </summary>
        public bool actIndRunning
        {
            get { return isActIndRunning; }
            set
            {
                if (isActIndRunning == value)
                    return;
                isActIndRunning = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("actIndRunning");
            }
        }
        /// <summary>
        /// Delegates to actIndRunning, so the equality check and both notifications happen there
        /// before its own event.
        /// </summary>
        public bool ActIndRunning
        {
            get { return actIndRunning; }
            set
            {
                if (actIndRunning == value)
                    return;
                actIndRunning = value;
                RaisePropertyChanged("ActIndRunning");
            }
        }

        /// <summary>
        /// The backing field rootOpacity starts at the decimal default 0 until ShowProgressDialog
        /// sets it to 0.2 or 1. Change events go out under both spellings.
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
        /// <summary>
        /// Delegates to layoutRootOpacity, which holds the value and raises the events.
        /// </summary>
        public decimal LayoutRootOpacity
        {
            get { return layoutRootOpacity; }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged("LayoutRootOpacity");
                }
            }
        }

        public bool LayoutIsEnabled
        {
            get { return layoutIsEnabled; }
            set
            {
                if (layoutIsEnabled == value)
                    return;
                layoutIsEnabled = value;
                RaisePropertyChanged("LayoutIsEnabled");
            }
        }
        /// <summary>
        /// Sets three bound values together. While busy, the indicator runs, opacity drops to 0.2
        /// and the layout is disabled. Otherwise the indicator stops, opacity returns to 1 and the
        /// layout is enabled. BackCommand checks LayoutIsEnabled before popping.
        /// </summary>
        public void ShowProgressDialog(bool show)
        {
            try
            {
                if (show)
                {
                    ActIndRunning = true;
                    LayoutRootOpacity = 0.2M;
                    LayoutIsEnabled = false;
                }
                else
                {
                    ActIndRunning = false;
                    LayoutRootOpacity = 1;
                    LayoutIsEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
        bool isActIndRunning;
        decimal rootOpacity;

        public string Tag_NoAttachments { get { return globalAlert.GetLanguageText("MobileTag_NoAttachments", GALTETRO.Resx.AppResources.MobileTag_NoAttachments); } }
    }
}
