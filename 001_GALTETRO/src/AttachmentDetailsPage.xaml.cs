/*
 * Code-behind for a page listing assessment attachments, which lets the user fetch an attachment's
 * file when it is not stored locally or open it when it is, through the platform download manager
 * from DependencyService. The image handlers take the attachment from the sender's binding
 * context. The download path checks local storage, asks the service manager for a download path
 * and passes it to the download manager. It also subscribes a completion handler that reports
 * success or the error and then unsubscribes itself. The bound page model supplies the progress
 * dialog, alerts, the layout gate and the back command.
 */
using GALTETRO.Helpers;
using GALTETRO.Resx;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentDetailsPage : ContentPage
    {
        #region Private properties
        /// <summary>
        /// Read from BindingContext on every access, so it is null until the binding context is an
        /// AttachmentDetailsPageModel.
        /// </summary>
        AttachmentDetailsPageModel PageModel => this.BindingContext as AttachmentDetailsPageModel;
        /// <summary>
        /// Resolved once per page; this same instance carries the completion event subscribed
        /// before each download.
        /// </summary>
        IDownloadManager downloadManager = DependencyService.Get<IDownloadManager>();
        readonly GlobalAlert alert = new GlobalAlert();
        #endregion
        #region Constructor
        public AttachmentDetailsPage()
        {
            try
            {
                InitializeComponent();
                // Each tap clears the selection, so no row stays highlighted.
                attachment_list.ItemTapped += OnAttachmentItemTapped;
            }
            catch (Exception ex)
            {
                // Because of the null-conditional call, the error is shown only if a page model is
                // already bound; otherwise it is dropped.
                PageModel?.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "Constructor(Page)");
            }
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// Raised by the download manager when Downloadfile finishes; a null Exception means
        /// success.
        /// </summary>
        private async void OnAttachmentDownloadedEvent(object sender, DownloadEventArgs e)
        {
            try
            {
                if (e.Exception == null)
                {
                    string Success = App.GlobalAlertManager.GetLanguageText("MobileTag_Attachmentdownloadedsuccessfully", AppResources.DownloadAttachmentSuccess);
                    await alert.DisplayAlert(StaticLanguageTags.ApplicationName, Success, StaticLanguageTags.Cancel, PageModel);
                }
                else
                    await alert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Exception.Message ?? "", StaticLanguageTags.Cancel, PageModel);
                // Unsubscribing keeps handlers from piling up, since a new subscription is added
                // before every download; if an alert throws, this line is skipped.
                downloadManager.OnDownloadCompleted -= OnAttachmentDownloadedEvent;
            }
            catch (Exception ex)
            {
                if (PageModel != null)
                    await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "OnAttachmentDownloadedEvent(Page)");
            }
        }
        void OnAttachmentItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
        private async void OnAttachmentDownloaded(object sender, EventArgs e)
        {
            try
            {
                // When LayoutIsEnabled is false, the tap is ignored without any message.
                if (PageModel.LayoutIsEnabled)
                {
                    PageModel.ShowProgressDialog(true);
                    await Task.Delay(100);
                    var assessmentAttachment = (AssessmentAttachmentGet_Result)((Image)sender).BindingContext;
                    // The folder is "." plus the application name, the same folder passed to
                    // Downloadfile and OpenAttachment, so the existence check and the later open
                    // look in one place.
                    var file = await DependencyService.Get<IDownloadManager>().FileExists(assessmentAttachment.FileName, "." + StaticLanguageTags.ApplicationName);
                    if (!file)
                    {
                        PageModel.ShowProgressDialog(true);
                        await Task.Delay(40);
                        // Subscribed before the download starts, so the completion event is not
                        // missed.
                        downloadManager.OnDownloadCompleted += OnAttachmentDownloadedEvent;
                        string path = await App.ServiceManager.DownloadAttachement(assessmentAttachment.FilePath);
                        // A missing file is signalled by returning the localized path-not-found
                        // text itself rather than by throwing, so the result is compared with that
                        // text, ignoring case.
                        if (path.Equals(AppResources.Alert_PathNotFound, StringComparison.OrdinalIgnoreCase))
                        {
                            string NoPath = App.GlobalAlertManager.GetLanguageText("Common_PleaseVerifythepath", AppResources.Alert_PathNotFound);
                            await PageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, NoPath, StaticLanguageTags.Ok);
                            PageModel.ShowProgressDialog(false);
                            return;
                        }
                        // This call is not awaited; completion is reported through
                        // OnDownloadCompleted, and the progress dialog closes as soon as the call
                        // returns.
                        downloadManager.Downloadfile(assessmentAttachment.FileName, path, "." + StaticLanguageTags.ApplicationName);
                    }
                    else
                    {
                        // A file already stored locally is opened directly, with no server call.
                        await downloadManager.OpenAttachment(assessmentAttachment.FileName, "." + StaticLanguageTags.ApplicationName);
                    }
                    PageModel.ShowProgressDialog(false);
                }
            }
            catch (Exception ex)
            {
                if (PageModel != null)
                {
                    PageModel.ShowProgressDialog(false);
                    // An exception whose message contains "internal server error", in any case,
                    // shows the same path message as a missing file.
                    if (ex.Message.ToLower().Contains("internal server error"))
                    {
                        string NoPath = App.GlobalAlertManager.GetLanguageText("Common_PleaseVerifythepath", AppResources.Alert_PathNotFound);
                        await PageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, NoPath, StaticLanguageTags.Ok);
                        PageModel.ShowProgressDialog(false);
                    }
                    else
                    {
                        await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "OnAttachmentDownloadeded(Page)");
                    }
                }
            }
        }
        private async void OnAttachmentViewClicked(object sender, EventArgs e)
        {
            try
            {
                var assessmentAttachment = (AssessmentAttachmentGet_Result)((Image)sender).BindingContext;
                // A false result means the file could not be opened locally, and the user is told
                // to download it first.
                var fileIsOpenable = await downloadManager.OpenAttachment(assessmentAttachment.FileName, "." + StaticLanguageTags.ApplicationName);
                if (!fileIsOpenable)
                {
                    string NotOpnable = App.GlobalAlertManager.GetLanguageText("MobileTag_Downloadtheattachmenttoview", AppResources.DownloadAttachment);
                    await PageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, NotOpnable, StaticLanguageTags.Ok);
                }
            }
            catch (Exception ex)
            {
                if (PageModel != null)
                    await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "OnAttachmentViewClicked(Page)");
            }
        }
        /// <summary>
        /// Returning true consumes the platform back action, so navigation goes only through the
        /// page model's BackCommand; any exception is swallowed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                base.OnBackButtonPressed();
                PageModel.BackCommand.Execute("");
            }
            catch (Exception ) { }
            return true;
        }
        #endregion
    }
}
