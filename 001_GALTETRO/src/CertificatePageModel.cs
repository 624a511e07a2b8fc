/*
 * Shows HTML for one learning curriculum and lets the user download or email the result. Init
 * requires a SubDocumentManagement as navigation data and takes its Name and LearningCurriculumId.
 * It reads the user and market ids from IUserPreferences, then starts LoadCertificateHtlmLoad,
 * which fetches HTML from App.ServiceManager into WebViewSource. DownloadCommand and EmailCommand
 * pass the same three ids to their service calls. They share the isNavigated flag with
 * BackCommand, so none of the three actions starts while another has the flag set. On success the
 * two action commands pop the page.
 */
using System;
using GALTETRO.Helpers;
using FreshMvvm;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GALTETRO
{
    public class CertificatePageModel : FreshBasePageModel
    {
        bool isNavigated;
       

        /// <summary>
        /// Filled in Init from stored preferences and the navigation data. The HTML load and both
        /// action commands pass these three ids together to the service.
        /// </summary>
        int userId ;
        int marketID ;
        int learningCurriculumId ;

        IDownloadManager downloadManager = DependencyService.Get<IDownloadManager>();
        SubDocumentManagement InitialData = new SubDocumentManagement();
        public GlobalAlert GlobalAlert = new GlobalAlert();
        /// <summary>
        /// Replaced in Init by the document name. It is then used as the downloaded file name and
        /// as the prefix of alert context strings.
        /// </summary>
        public string PageName = "Certificate";
        public string HtmlTag = string.Empty;
        public ImageSource _CertificateImage = "";
        public string _WebViewSource = "";
        public string _PageTitle="";



        public ImageSource CertificateImage
        {
            get { return _CertificateImage; }
            set
            {
                if (Equals(_CertificateImage, value))
                    return;
                _CertificateImage = value;
                RaisePropertyChanged("CertificateImage");
            }
        }
        public string WebViewSource
        {
            get { return _WebViewSource; }
            set
            {
                if (String.Equals(_WebViewSource, value, StringComparison.Ordinal))
                    return;
                _WebViewSource = value;
                RaisePropertyChanged("WebViewSource");
            }
        }
        public string PageTitle
        {
            get { return _PageTitle; }
            set
            {
                if (String.Equals(_PageTitle, value, StringComparison.Ordinal))
                    return;
                _PageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // The as operator gives null for any other type, and the next line then throws, so
            // callers must pass a SubDocumentManagement.
            InitialData = initData as SubDocumentManagement;
            PageName = InitialData.Name;
            userId = DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID);
            marketID = DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.MARKETID);
            learningCurriculumId = InitialData.LearningCurriculumId;
            // This is async void: Init goes on to set PageTitle once the load reaches its first
            // await. Fetch errors are shown by the method itself.
            LoadCertificateHtlmLoad();
            PageTitle = PageName.IsStringEmpty();
        }

        public async void LoadCertificateHtlmLoad()
        {
            try
            {
                HtmlTag = await App.ServiceManager.GetCertificateHtlmLoad(userId, marketID, learningCurriculumId);
                // The returned string is passed through IsStringEmpty before it is bound as
                // WebViewSource.
                WebViewSource = HtmlTag.IsStringEmpty();

            }catch(Exception ex)
            {
                await this.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "LoadCertificateHtlmLoad");
            }
        }
     

        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Shares the flag with the download and email commands, so a back tap is
                        // ignored while one of them holds it.
                        if (isNavigated == false)
                        {
                            isNavigated = true;
                            await CoreMethods.PopPageModel(false,true);
                        }
                    }
                    catch (Exception ex)
                    {
                        isNavigated = false;
                        await this.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "BackCOmmand");
                    }
                });
            }
        }

        public Command DownloadCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (isNavigated == false)
                        {
                            isNavigated = true;
                            // The service result goes to Downloadfile with the page name as the
                            // file name. The folder is built from a dot, the application name,
                            // "/Doc/" and today's date formatted as day, month and year separated
                            // by spaces.
                            string pdfUrl = await App.ServiceManager.DownloadAttachment(userId, marketID, learningCurriculumId);
                            downloadManager.Downloadfile(PageName,pdfUrl,"."+StaticLanguageTags.ApplicationName + "/Doc/"+DateTime.Now.Date.ToString("dd MM yyyy"));
                            string DocDowload = App.GlobalAlertManager.GetLanguageText("MobileTag_Documentdownloadedsuccessfully", GALTETRO.Resx.AppResources.DocDowload);
                            // Downloadfile is not awaited. OpenAttachment uses the same name and a
                            // folder rebuilt from DateTime.Now with the same format.
                            await downloadManager.OpenAttachment(PageName, "."+ StaticLanguageTags.ApplicationName + "/Doc/" + DateTime.Now.Date.ToString("dd MM yyyy"));
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, DocDowload, StaticLanguageTags.Ok);

                            // On this path isNavigated stays set because the page is popped. Only
                            // the catch clears it so the user can try again.
                            await CoreMethods.PopPageModel(false,true);

                        }

                    }
                    catch (Exception ex)
                    {
                        isNavigated = false;
                        await this.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "DownloadCommand");
                    }
                });
            }
        }
        public Command EmailCommand
        
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (isNavigated == false)
                        {
                            isNavigated = true;
                            // Sends the same user, market and curriculum ids to the mail service.
                            // The message and the pop run only if this call doesn't throw.
                            await App.ServiceManager.SendMailtoUser(userId, marketID, learningCurriculumId);
                            string EmailTriggered = this.GlobalAlert.GetLanguageText("MobileTag_EmailTriggred", GALTETRO.Resx.AppResources.EmailTriggered);
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, EmailTriggered, StaticLanguageTags.Ok);
                            await CoreMethods.PopPageModel(false,true);
                        }
                    }
                    catch (Exception ex)
                    {
                       
                        isNavigated = false;
                        await this.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "EmailCommand");
                    }
                   
                });
            }
        }

        public string Email
        {
            // Pads the localised text with one space on each side.
            get { return " " + this.GlobalAlert.GetLanguageText("Common_Email", GALTETRO.Resx.AppResources.Email)+ " "; }
        }
        public string Downloads
        {
            get { return " " + this.GlobalAlert.GetLanguageText("Common_Download", GALTETRO.Resx.AppResources.Downloads) + " "; }
        }

    }
}
