/*
 * Code-behind for the course documents page, where each list row is one attachment: either a file
 * or a web link. A file is fetched through App.ServiceManager, written by the IDownloadManager
 * under a folder built from the application name, the curriculum id and the attachment id, and
 * then opened. After a new download, the handler sets that item to 100, works out the course
 * percentage again over the non-link items, stores the list locally, saves progress to the server,
 * and sends a notification when the course is complete. Three boolean flags stop repeated
 * taps until OnAppearing or the back button clears them.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Linq;
using GALTETRO;
using Xamarin.Essentials;
using Plugin.Connectivity;
using GALTETRO.Helpers;
using GALTETRO.Resx;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyDocumentsPage : ContentPage
    {
        /// <summary>
        /// Guards against repeated taps, one per handler family. Each is set on the first tap and
        /// is not cleared when the handler finishes, so later taps of that kind do nothing until
        /// OnAppearing or OnBackButtonPressed resets it.
        /// </summary>
        private bool IsListItemClicked, IsAttachementDownload, IsAttachementClicked;
        /// <summary>
        /// Read again from BindingContext on every access, so it yields null whenever the context
        /// is not a MyDocumentsPageModel.
        /// </summary>
        private MyDocumentsPageModel pageModel => BindingContext as MyDocumentsPageModel;
        /// <summary>
        /// Resolved once when the page is built and reused by all handlers for writing and opening
        /// files.
        /// </summary>
        IDownloadManager downloadManager = DependencyService.Get<IDownloadManager>();
        /// <summary>
        /// Prefix for the location tag passed to GlobalAlert.DisplayAlert in the catch blocks.
        /// </summary>
        string page = "DocumentsPage";
        GlobalAlert alert = new GlobalAlert();

        /// <summary>
        /// Any exception thrown while loading the XAML is swallowed, so the page can still be
        /// built, perhaps with no controls.
        /// </summary>
        public MyDocumentsPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears all three tap guards each time the page is shown, so returning from an opened
        /// document or the browser lets the user tap again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsListItemClicked = false;
            IsAttachementDownload = false;
            IsAttachementClicked = false;
        }

        /// <summary>
        /// Row tap handler. Files not yet on the device are downloaded and tracked, links open in
        /// the browser, and files already on the device are only opened. Every path except the
        /// path-not-found return ends by hiding progress and clearing the selection.
        /// </summary>
        private async void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (!IsListItemClicked)
                {
                    IsListItemClicked = true;
                    var documentAttachment = e.Item as CurriculumAttachment;
                    // The folder argument must match the one used by Downloadfile and
                    // OpenAttachment below, or a downloaded file will not be found again.
                    if (!await DependencyService.Get<IDownloadManager>().FileExists(documentAttachment.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString()))
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            pageModel.ShowProgressDialog(true);
                            // Yields to the UI loop for 40 ms before the awaited service call
                            // begins.
                            await Task.Delay(40);
                            // A row whose Link equals the empty string is handled as a
                            // downloadable file. Any other Link value is opened in the browser
                            // instead, with no progress tracking.
                            if (documentAttachment.Link.Equals(""))
                            {
                                string response = await App.ServiceManager.DownloadAttachement(documentAttachment.FilePath);
                                // The service returns the path-not-found resource text, compared
                                // without regard to case, instead of file content when the server
                                // path is missing. Any other response is handed to Downloadfile as
                                // the file content.
                                if (response.Equals(AppResources.Alert_PathNotFound, StringComparison.OrdinalIgnoreCase))
                                {
                                    string responseContent = App.GlobalAlertManager.GetLanguageText("Common_PleaseVerifythepath", AppResources.Alert_PathNotFound);
                                    await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, responseContent, StaticLanguageTags.Ok);
                                    pageModel.ShowProgressDialog(false);
                                    ((ListView)sender).SelectedItem = null;
                                    // The early return skips the cleanup after the try block, so
                                    // the progress indicator and the selection are reset here
                                    // first. IsListItemClicked stays set.
                                    return;
                                }
                                // Downloadfile is awaited, so OpenAttachment below runs only
                                // after the platform code has finished writing.
                                await downloadManager.Downloadfile(documentAttachment.OriginalFileName, response, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString());
                                // The selected course and the full attachment list are stored
                                // locally before the completion values change. The list is
                                // stored again once this item is set to 100.
                                App.LocalDBManager.AddSubLearningCuriculum(pageModel.selectedDoc);
                                App.LocalDBManager.AddAttachmentLearningCuriculum(pageModel.MyLearningsListBind.ToList());
                                string displayMsg = App.GlobalAlertManager.GetLanguageText("MobileTag_Documentdownloadedsuccessfully", AppResources.DocDowload);
                                await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, displayMsg, StaticLanguageTags.Ok);
                                await downloadManager.OpenAttachment(documentAttachment.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString());
                                // IndexOf finds the tapped instance in the bound collection.
                                // Setting it to 100 first means the count on the next lines
                                // includes this item.
                                int index = pageModel.MyLearningsListBind.IndexOf(documentAttachment);
                                pageModel.MyLearningsListBind[index].CompletionPercentage = 100;//Sets File Overall Status to 100%
                                App.LocalDBManager.AddAttachmentLearningCuriculum(pageModel.MyLearningsListBind.ToList());
                                if (pageModel.MyLearningsListBind.HasData())
                                {
                                    // Only rows with LinkVisible false count toward course
                                    // progress. Example: 4 documents, 3 of them at 100, gives a
                                    // share of 100/4 = 25 and a total of 25 × 3 = 75, shown as "75
                                    // %" followed by the localized completed text.
                                    int DocCount = pageModel.MyLearningsListBind.Where(x => x.CompletionPercentage == 100 && x.LinkVisible == false).Count();//Total No of Documents with 100%
                                    float percentage = 100f / pageModel.MyLearningsListBind.Where(x => x.LinkVisible == false).Count();//Divides 100 by total no of documents
                                    pageModel.CompletionPercentageValue = (percentage * DocCount).IsStringEmpty();
                                    pageModel.CompletionPercentage = Math.Round(pageModel.CompletionPercentageValue.ToDecimal()).IsStringEmpty() + " %  " + alert.GetLanguageText("Common_Completed", AppResources.Completed);
                                }
                                else
                                {
                                    // Reached only when the list reports no data.
                                    pageModel.CompletionPercentageValue = "100";//Gives 100 if no attachments
                                }
                                await App.ServiceManager.SaveLearningAttachment(documentAttachment.LearningCurriculumAttachmentId, documentAttachment.LearningCurriculumId.ToInt32(), DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID));
                                // Sends the attachment's CompletedDate when it has one, otherwise
                                // the current time. The percentage is sent in text form.
                                await App.ServiceManager.SaveCurriculumOverallStatus(documentAttachment.LearningCurriculumId.IsStringEmpty(), DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID), pageModel.CompletionPercentageValue.IsStringEmpty(), !documentAttachment.CompletedDate.IsNullOrEmpty() ? Convert.ToDateTime(documentAttachment.CompletedDate) : DateTime.Now);
                                // The notification goes out when the computed value is "100" or
                                // every counted document is at 100.
                                if (pageModel.CompletionPercentageValue == "100" || (pageModel.MyLearningsListBind.Any(x => x.LinkVisible == false) && pageModel.MyLearningsListBind.Where(x => x.LinkVisible == false).All(x => x.CompletionPercentage == 100)))
                                {
                                    await App.ServiceManager.SendNotificationMail(DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.MARKETID), documentAttachment.LearningCurriculumId.ToInt32());
                                }
                            }
                            else
                            {
                                await Browser.OpenAsync(documentAttachment.Link, BrowserLaunchMode.SystemPreferred);
                            }
                        }
                        else
                        {
                            await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                        }
                    }
                    else
                    {
                        // The file already exists locally, so it is only recorded locally and
                        // opened. No completion change, server save or notification happens on
                        // this path.
                        IsListItemClicked = true;
                        App.LocalDBManager.AddSubLearningCuriculum(pageModel.selectedDoc);
                        App.LocalDBManager.AddAttachmentLearningCuriculum(pageModel.MyLearningsListBind.ToList());
                        await downloadManager.OpenAttachment(documentAttachment.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString());
                    }
                }
                // Runs after every handled or ignored tap, so the progress indicator is hidden and
                // the row's highlight cleared.
                pageModel.ShowProgressDialog(false);
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                ((ListView)sender).SelectedItem = null;
                pageModel.ShowProgressDialog(false);
                // Server failures are recognised only by the exception message text, compared in
                // lower case. They get the localized path-not-found alert, and every other error
                // shows its raw message.
                if (ex.Message.ToLower().Contains("internal server error"))
                {
                    string responseContent = App.GlobalAlertManager.GetLanguageText("Common_PleaseVerifythepath", AppResources.Alert_PathNotFound);
                    await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, responseContent, StaticLanguageTags.Ok);
                    pageModel.ShowProgressDialog(false);
                }
                else
                {
                    await alert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, page + "OnAttachmentDownloaded");
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Download icon handler. It follows the same flow as a file tap on the row, but reads the
        /// attachment from the icon's BindingContext, has no link branch, leaves the list selection
        /// alone, and uses its own guard, IsAttachementDownload.
        /// </summary>
        private async void OnAttachmentDownloaded(object sender, EventArgs e)
        {
            try
            {
                if (!IsAttachementDownload)
                {
                    IsAttachementDownload = true;
                    var documentAttachment = (CurriculumAttachment)((Image)sender).BindingContext;
                    // The path here must stay identical to the one in ListItemTapped and
                    // OnAttachmentViewClicked, because all three look up the same local file.
                    if (!await DependencyService.Get<IDownloadManager>().FileExists(documentAttachment.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString()))
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            pageModel.ShowProgressDialog(true);
                            await Task.Delay(40);
                            string response = await App.ServiceManager.DownloadAttachement(documentAttachment.FilePath);
                            if (response.Equals(AppResources.Alert_PathNotFound, StringComparison.OrdinalIgnoreCase))
                            {
                                string responseContent = App.GlobalAlertManager.GetLanguageText("Common_PleaseVerifythepath", AppResources.Alert_PathNotFound);
                                await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, responseContent, StaticLanguageTags.Ok);
                                pageModel.ShowProgressDialog(false);
                                // Returns with IsAttachementDownload still set, so the icon stays
                                // inactive until the page reappears.
                                return;
                            }
                            // Not awaited.
                            downloadManager.Downloadfile(documentAttachment.OriginalFileName, response, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString());
                            App.LocalDBManager.AddSubLearningCuriculum(pageModel.selectedDoc);
                            App.LocalDBManager.AddAttachmentLearningCuriculum(pageModel.MyLearningsListBind.ToList());
                            string displayMsg = App.GlobalAlertManager.GetLanguageText("MobileTag_Documentdownloadedsuccessfully", AppResources.DocDowload);
                            await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, displayMsg, StaticLanguageTags.Ok);
                            await downloadManager.OpenAttachment(documentAttachment.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString());
                            int index = pageModel.MyLearningsListBind.IndexOf(documentAttachment);
                            pageModel.MyLearningsListBind[index].CompletionPercentage = 100;//Sets File Overall Status to 100%
                            // Uses the same course percentage formula as ListItemTapped. Any
                            // change to the formula must be made in both handlers, or the two taps
                            // will report different progress.
                            if (pageModel.MyLearningsListBind.HasData())
                            {
                                int DocCount = pageModel.MyLearningsListBind.Where(x => x.CompletionPercentage == 100 && x.LinkVisible == false).Count();//Total No of Documents with 100%
                                float percentage = 100f / pageModel.MyLearningsListBind.Where(x => x.LinkVisible == false).Count();//Divides 100 by total no of documents
                                pageModel.CompletionPercentageValue = (percentage * DocCount).IsStringEmpty();
                                pageModel.CompletionPercentage = Math.Round(pageModel.CompletionPercentageValue.ToDecimal()).IsStringEmpty() + " %  " + alert.GetLanguageText("Common_Completed", AppResources.Completed);
                            }
                            else
                            {
                                pageModel.CompletionPercentageValue = "100";//Gives 100 if no attachments
                            }
                            await App.ServiceManager.SaveLearningAttachment(documentAttachment.LearningCurriculumAttachmentId, documentAttachment.LearningCurriculumId.ToInt32(), DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID));
                            await App.ServiceManager.SaveCurriculumOverallStatus(documentAttachment.LearningCurriculumId.IsStringEmpty(), DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID), pageModel.CompletionPercentageValue.IsStringEmpty(), !documentAttachment.CompletedDate.IsNullOrEmpty() ? Convert.ToDateTime(documentAttachment.CompletedDate) : DateTime.Now);
                            if (pageModel.CompletionPercentageValue == "100")
                            {
                                await App.ServiceManager.SendNotificationMail(DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.MARKETID), documentAttachment.LearningCurriculumId.ToInt32());
                            }
                        }
                        else
                        {
                            await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                        }
                    }
                    else
                    {
                        // An existing file is opened without any change to progress and without
                        // contacting the server.
                        IsAttachementDownload = true;
                        App.LocalDBManager.AddSubLearningCuriculum(pageModel.selectedDoc);
                        App.LocalDBManager.AddAttachmentLearningCuriculum(pageModel.MyLearningsListBind.ToList());
                        await downloadManager.OpenAttachment(documentAttachment.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString());
                    }
                }
                // Not reached after the path-not-found return, which hides progress itself.
                pageModel.ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                pageModel.ShowProgressDialog(false);
                if (ex.Message.ToLower().Contains("internal server error"))
                {
                    string responseContent = App.GlobalAlertManager.GetLanguageText("Common_PleaseVerifythepath", AppResources.Alert_PathNotFound);
                    await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, responseContent, StaticLanguageTags.Ok);
                    pageModel.ShowProgressDialog(false);
                }
                else
                {
                    // Uses the same location tag as ListItemTapped, so alerts from both handlers
                    // are reported under one name.
                    await alert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, page + "OnAttachmentDownloaded");
                }
            }
            finally
            {
            }
        }
       
        /// <summary>
        /// View icon handler. It never downloads. OpenAttachment returns false when the file cannot
        /// be opened locally, and the user is then asked to download it first.
        /// </summary>
        private async void OnAttachmentViewClicked(object sender, EventArgs e)
        {
            try
            {
                if (!IsAttachementClicked)
                {
                    // This guard is shared with OnAttachmentLinkClicked, so after either icon is
                    // used, both stay inactive until the guards are reset.
                    IsAttachementClicked = true;
                    var documentAttachment = (CurriculumAttachment)((Image)sender).BindingContext;
                    if (!await downloadManager.OpenAttachment(documentAttachment.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + documentAttachment.LearningCurriculumId.ToString() + "/" + documentAttachment.LearningCurriculumAttachmentId.ToString()))
                    {
                        string displayMsg = App.GlobalAlertManager.GetLanguageText("MobileTag_Downloadtheattachmenttoview", AppResources.DownloadAttachment);
                        await pageModel.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, displayMsg, StaticLanguageTags.Ok);
                        // Returns with the guard still set, so the view and link icons stay
                        // inactive until the page reappears or the back button is pressed.
                        return;
                    }
                    // The local save happens only after the file opens, and no completion value is
                    // changed here.
                    App.LocalDBManager.AddSubLearningCuriculum(pageModel.selectedDoc);
                    App.LocalDBManager.AddAttachmentLearningCuriculum(pageModel.MyLearningsListBind.ToList());
                }
            }
            catch (Exception ex)
            {
                pageModel.ShowProgressDialog(false);
                await alert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, page + "OnAttachmentviewclicked");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Link icon handler. It opens the row's Link in the system browser through
        /// Xamarin.Essentials and never changes progress.
        /// </summary>
        private async void OnAttachmentLinkClicked(object sender, EventArgs e)
        {
            try
            {
                if (!IsAttachementClicked)
                {
                    IsAttachementClicked = true;
                    var documentAttachment = (CurriculumAttachment)((Image)sender).BindingContext;
                    await Browser.OpenAsync(documentAttachment.Link, BrowserLaunchMode.SystemPreferred);
                }
            }
            catch (Exception ex)
            {
                pageModel.ShowProgressDialog(false);
                // Uses the same alert location tag as the view handler.
                await alert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, page + "OnAttachmentviewclicked");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Clears every tap guard and hands navigation to the page model's BackCommand, the same
        /// command bound to the title bar arrow.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The base result is ignored, and any exception from the command is swallowed.
            base.OnBackButtonPressed();
            try
            {
                IsListItemClicked = false;
                IsAttachementDownload = false;
                IsAttachementClicked = false;
                pageModel.BackCommand.Execute("");
            }
            catch (Exception) { }
            // Returning true tells Xamarin.Forms the back press was handled, so only BackCommand
            // decides what navigation happens.
            return true;
        }
    }
}
