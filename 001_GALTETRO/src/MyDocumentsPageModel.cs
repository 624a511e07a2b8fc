/*
 * Shows the attachments of one learning curriculum, passed in as navigation data, together with
 * its title, completion date and completion percentage, and controls access to its certificate.
 * Init fills the header fields from the passed item and then, with a busy overlay shown, loads
 * attachments and certificate details from the service when the device is online. When offline, it
 * filters locally stored attachments instead. ShowProgressDialog ties together three bound values:
 * the busy indicator, the root opacity and whether the layout accepts input. BackCommand and
 * ViewCertificateCommnad share the IsNavigated flag, so a tap while a navigation is still awaiting
 * does not start another one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GALTETRO.Global;
using GALTETRO.Resx;
using Plugin.Connectivity;
using Xamarin.Forms;
using Constants = GALTETRO.Global.Constants;

namespace GALTETRO
{
    public class MyDocumentsPageModel : FreshMvvm.FreshBasePageModel
    {
        private GlobalAlert globalAlert = new GlobalAlert();

        /// <summary>
        /// Combined with a member name as the last DisplayAlert argument, for example the documents
        /// text followed by "- Init".
        /// </summary>
        private string pageName = AppResources.MobileTag_Documents + "- ";
        /// <summary>
        /// True only while a navigation awaits in one of the two commands; cleared in their finally
        /// blocks.
        /// </summary>
        private bool IsNavigated;
        /// <summary>
        /// The curriculum item received in Init; it supplies the header fields and the curriculum
        /// id, and it is handed on unchanged to the certificate page.
        /// </summary>
        public SubDocumentManagement selectedDoc = new SubDocumentManagement();
        private ObservableCollection<CurriculumAttachment> myLearningsListBind = new ObservableCollection<CurriculumAttachment>();
        private ObservableCollection<string> levelsBind = new ObservableCollection<string>();
        /// <summary>
        /// Resolved once at construction through App.GlobalAlertManager, not through this
        /// instance's globalAlert.
        /// </summary>
        private string pageTitle = App.GlobalAlertManager.GetLanguageText("Common_MyLearning", AppResources.Common_MyLearnings);
        private bool isLearning = true;
        /// <summary>
        /// Starts true, so a page that receives no init data shows the no-record state.
        /// </summary>
        private bool isNoRecordVisible = true;
        /// <summary>
        /// Filled only on the online path; only the first entry's ApprovalStatus is read.
        /// </summary>
        private List<UserProfileViewModel> userCuriculamDetails;
        private bool _ViewCertificateIsEnabled;
        /// <summary>
        /// The full colour used for a 100 percent completion; lower percentages switch to the
        /// lighter "#ff9195".
        /// </summary>
        private string _ViewCertificateBackgroundColor = "#FF5B62";
        private bool layoutIsEnabled = true;
        private string _TrainingTitle = string.Empty;
        private string _CompletedDate = string.Empty;
        private string _CompletionPercentage = string.Empty;
        private string _CompletionPercentageValue = string.Empty;
        

        public MyDocumentsPageModel()
        {
        }

        public string Tag_Back
        {
            get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); }
        }

        /// <summary>
        /// Loads everything the page shows from the passed SubDocumentManagement. With null
        /// initData, only the overlay reset and the empty list take effect.
        /// </summary>
        public override async void Init(object initData)
        {
            ShowProgressDialog(false);
            base.Init(initData);
            // The page starts from an empty list; it is replaced below only when attachments are
            // found.
            MyLearningsListBind = new ObservableCollection<CurriculumAttachment>();
            if (initData != null)
            {
                ShowProgressDialog(true);
                // Waits 40 ms after turning the overlay on and before the loading work begins.
                await Task.Delay(40);
                // The as-cast yields null when initData is not a SubDocumentManagement.
                selectedDoc = initData as SubDocumentManagement;
                List<CurriculumAttachment> ListSourceAttach = new List<CurriculumAttachment>();
                TrainingTitle = selectedDoc.Name;
                CompletedDate = selectedDoc.CompletedDate;
                // For a percentage of "75", this gives "75 %  " followed by the localized
                // Completed text, while CompletionPercentageValue keeps the bare "75".
                CompletionPercentage = selectedDoc.CompletionPercentage + " %  " + globalAlert.GetLanguageText("Common_Completed", AppResources.Completed);
                CompletionPercentageValue = selectedDoc.CompletionPercentage;
                // Only a percentage equal to "100" keeps the full colour; for example, "99" gives
                // "#ff9195".
                ViewCertificateBackgroundColor = (selectedDoc.CompletionPercentage.IsEquals("100")) ?  "#FF5B62" : "#ff9195"; 
                
                try
                {
                    
                    // When online, both the attachments and the certificate records come from the
                    // service for the stored user id; the certificate query also uses the stored
                    // market id.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        ListSourceAttach = await App.ServiceManager.GetLearningAttachments(selectedDoc.LearningCurriculumId,DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));
                        userCuriculamDetails = await App.ServiceManager.GetCertificateMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), selectedDoc.LearningCurriculumId);
                        if (userCuriculamDetails.HasData())
                        {
                            // The certificate is viewable only when the first record has
                            // ApprovalStatus 2. Any other status, or no records at all, disables
                            // it.
                            ViewCertificateIsEnabled = userCuriculamDetails[0]?.ApprovalStatus == 2 ;
                        }
                        else
                        {
                            ViewCertificateIsEnabled = false;
                        }
                    }
                    else
                    {
                        // When offline, all stored attachments are read and narrowed to this
                        // curriculum id. The certificate flag is not touched here, so it keeps its
                        // current value, which is false on a new instance.
                        ListSourceAttach = App.LocalDBManager.GetAttachCurriculumDetails();
                        ListSourceAttach = ListSourceAttach.Where(doc => doc.LearningCurriculumId == selectedDoc.LearningCurriculumId).ToList();
                    }
                    // An empty or null result leaves the empty collection created at the start of
                    // Init in place.
                    if (ListSourceAttach?.Count > 0) MyLearningsListBind = new ObservableCollection<CurriculumAttachment>(ListSourceAttach);
                    // The no-record text is visible exactly when the bound list ends up with zero
                    // items.
                    IsNoRecordVisible = MyLearningsListBind?.Count == 0;
                    ListSourceAttach = null;
                    ShowProgressDialog(false);

                }
                catch (Exception ex)
                {
                    // The overlay is cleared before the alert, so the layout is enabled again
                    // behind it.
                    ShowProgressDialog(false);
                    Console.WriteLine(ex.Message);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(Init));
                }
            }
        }

        public ObservableCollection<CurriculumAttachment> MyLearningsListBind
        {
            get { return myLearningsListBind; }
            set
            {
                // Collections are compared by reference; only a new collection instance raises
                // PropertyChanged.
                if (object.Equals(myLearningsListBind, value))
                    return;

                myLearningsListBind = value;
                RaisePropertyChanged(nameof(MyLearningsListBind));
            }
        }

        public ObservableCollection<string> LevelsBind
        {
            get { return levelsBind; }
            set
            {
                if (object.Equals(levelsBind, value))
                    return;

                levelsBind = value;
                RaisePropertyChanged(nameof(LevelsBind));
            }
        }

        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                if (string.Equals(pageTitle, value))
                    return;

                pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }

        public bool IsLearning
        {
            get { return isLearning; }
            set
            {
                if (isLearning != value)
                {
                    isLearning = value;
                    RaisePropertyChanged(nameof(IsLearning));
                }
            }
        }

        public bool IsNoRecordVisible
        {
            get { return isNoRecordVisible; }
            set
            {
                if (isNoRecordVisible != value)
                {
                    isNoRecordVisible = value;
                    RaisePropertyChanged(nameof(IsNoRecordVisible));
                }
            }
        }

        private bool actIndRunningValue;

        /// <summary>
        /// A private backing property that raises change notifications for both the public and the
        /// private name.
        /// </summary>
        private bool actIndRunning
        {
            get { return actIndRunningValue; }
            set
            {
                if (actIndRunningValue == value)
                    return;

                actIndRunningValue = value;
                RaisePropertyChanged(nameof(ActIndRunning));
                RaisePropertyChanged(nameof(actIndRunning));
            }
        }

        /// <summary>
        /// The bound busy indicator, switched by ShowProgressDialog together with the opacity and
        /// enabled state.
        /// </summary>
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

        private decimal layoutRootOpacityValue;

        /// <summary>
        /// A private backing property for LayoutRootOpacity; like actIndRunning, it raises
        /// notifications for both names.
        /// </summary>
        private decimal layoutRootOpacity
        {
            get { return layoutRootOpacityValue; }
            set
            {
                if (decimal.Equals(layoutRootOpacityValue, value))
                    return;

                layoutRootOpacityValue = value;
                RaisePropertyChanged(nameof(LayoutRootOpacity));
                RaisePropertyChanged(nameof(layoutRootOpacity));
            }
        }

        /// <summary>
        /// Set to 0.2 while the overlay is shown and to 1 otherwise.
        /// </summary>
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

        /// <summary>
        /// False while the overlay is shown, so the page ignores input during loading.
        /// </summary>
        public bool LayoutIsEnabled
        {
            get { return layoutIsEnabled; }
            set
            {
                if (layoutIsEnabled == value)
                    return;

                layoutIsEnabled = value;
                RaisePropertyChanged(nameof(LayoutIsEnabled));
            }
        }

        /// <summary>
        /// Set only by Init: on the online path from ApprovalStatus, and false when no certificate
        /// records come back.
        /// </summary>
        public bool ViewCertificateIsEnabled
        {
            get { return _ViewCertificateIsEnabled; }
            set
            {
                if (_ViewCertificateIsEnabled != value)
                {
                    _ViewCertificateIsEnabled = value;
                    RaisePropertyChanged(nameof(ViewCertificateIsEnabled));
                }
            }
        }

        public string ViewCertificateBackgroundColor
        {
            get { return _ViewCertificateBackgroundColor; }
            set
            {
                if (_ViewCertificateBackgroundColor != value)
                {
                    _ViewCertificateBackgroundColor = value;
                    RaisePropertyChanged(nameof(ViewCertificateBackgroundColor));
                }
            }
        }
        
        public string TrainingTitle
        {
            get { return _TrainingTitle; }
            set
            {
                if (string.Equals(_TrainingTitle, value))
                    return;

                _TrainingTitle = value;
                RaisePropertyChanged(nameof(TrainingTitle));
            }
        }

        public string CompletedDate
        {
            get { return _CompletedDate; }
            set
            {
                if (string.Equals(_CompletedDate, value))
                    return;

                _CompletedDate = value;
                RaisePropertyChanged(nameof(CompletedDate));
            }
        }
        public string CompletionPercentage
        {
            get { return _CompletionPercentage; }
            set
            {
                if (string.Equals(_CompletionPercentage, value))
                    return;

                _CompletionPercentage = value;
                RaisePropertyChanged(nameof(CompletionPercentage));
            }
        }

        public string CompletionPercentageValue
        {
            get { return _CompletionPercentageValue; }
            set
            {
                if (string.Equals(_CompletionPercentageValue, value))
                    return;

                _CompletionPercentageValue = value;
                RaisePropertyChanged(nameof(CompletionPercentageValue));
            }
        }

        /// <summary>
        /// Each read of this property creates a new Command. The IsNavigated guard lives in a
        /// field, so it still holds across those instances.
        /// </summary>
        public Command BackCommand => new Command(async () =>
        {
            try
            {
                if (!IsNavigated)
                {
                    IsNavigated = true;
                    // Pops this non-modal page; the finally block clears IsNavigated whether the
                    // pop succeeds or throws.
                    await CoreMethods.PopPageModel(animate:true, modal: false);
                }
            }
            catch (Exception ex)
            {
                IsNavigated = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(BackCommand));
            }
            finally
            {
                IsNavigated = false;
            }
        });

        /// <summary>
        /// Pushes the certificate page non-modally with selectedDoc as its init data, guarded by
        /// the same IsNavigated flag as BackCommand.
        /// </summary>
        public Command ViewCertificateCommnad => new Command(async () =>
        {
            try
            {
                if (!IsNavigated)
                {
                    IsNavigated = true;
                     await CoreMethods.PushPageModel<CertificatePageModel>(selectedDoc, modal: false);

                }
            }
            catch (Exception ex)
            {
                IsNavigated = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(BackCommand));
            }
            finally
            {
                IsNavigated = false;
            }
        });

        /// <summary>
        /// For show = true, the indicator turns on, the root opacity drops to 0.2 and the layout is
        /// disabled. For show = false, the indicator turns off, the opacity returns to 1 and the
        /// layout is enabled.
        /// </summary>
        public void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show ? (decimal)0.2 : 1;
                LayoutIsEnabled = !show;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Language Variable

        /// <summary>
        /// Localized texts for the view, each looked up by key through GetLanguageText with the
        /// matching AppResources text passed alongside.
        /// </summary>
        public string Common_Back
        {
            get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); }
        }

        public string NoRecordsFound
        {
            get { return globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound); }
        }

        #endregion Language App Variable

        /// <summary>
        /// The label for the certificate button, looked up by the "Common_ViewCertificate" key.
        /// </summary>
        public string ViewCertificate
        {
            get { return globalAlert.GetLanguageText("Common_ViewCertificate", AppResources.ViewCertificate);}
        }


    }
}
