/*
 * Backs the signed-in user's profile page. Init copies stored preferences (names, contact data,
 * user id, picture) into bindable properties and builds the displayed image from the stored
 * picture. Tapping the picture checks connectivity; AttachProfileImage then lets the user take or
 * pick a photo, runs the download manager's CompressImage on its path and hands the MediaFile to
 * ChangeProfilePhoto. ChangeProfilePhoto checks the size, shows the file, uploads it as base64
 * and, on success, stores the base64 under PROFILEPIC and broadcasts it through MessagingCenter.
 * ShowProgressDialog keeps the busy indicator, root opacity and enabled state in step, and
 * IsNavigated guards back navigation.
 */
using GALTETRO.Global;
using GALTETRO.Resx;
using FreshMvvm;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GALTETRO
{
    public class StaffDetailsPageModel : FreshBasePageModel

    {
        #region Constructor

        public StaffDetailsPageModel()
        {


        }

        #endregion

        #region variables
        GlobalAlert globalAlert = new GlobalAlert();
        string profilePicture = string.Empty;
        /// <summary>
        /// Prefix for the FunctionName passed with caught errors, so a failure in Init is reported
        /// as this tag followed by "- Init".
        /// </summary>
        string pageName = AppResources.MobileTag_MyProfile + "- ";
        string firstName = string.Empty;
        string lastName = string.Empty;
        string userName = string.Empty;
        string userDesignation = string.Empty;
        string login = string.Empty;
        string address = string.Empty;
        string email = string.Empty;
        string phoneNumber = string.Empty;
        string profilePic = string.Empty;
        /// <summary>
        /// Read from preferences in Init and sent to UpdateProfilePicture and GetUserInfo; it stays
        /// 0 until Init has run.
        /// </summary>
        int userId;

        ImageSource imageSource;

        /// <summary>
        /// Public field behind ImageOpacity; writing it directly skips the change notification that
        /// the property raises.
        /// </summary>
        public double imageOpacity = 1;
        public bool isNavigated;

        #endregion

        #region Properties

        public string Tag_Back => globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);

        public string FirstName
        {
            get { return firstName; }
            set
            {
                if (firstName != value)
                {
                    firstName = value;
                    this.RaisePropertyChanged("FirstName");
                }
            }
        }
        public string LastName
        {
            get { return lastName; }
            set
            {
                if (lastName != value)
                {
                    lastName = value;
                    this.RaisePropertyChanged("LastName");
                }
            }
        }
        public string UserName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    userName = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        public string UserDesignation
        {
            get { return userDesignation; }
            set
            {
                if (userDesignation != value)
                {
                    userDesignation = value;
                    this.RaisePropertyChanged("UserDesignation");
                }
            }
        }
        public string Login
        {
            get { return login; }
            set
            {
                if (login != value)
                {
                    login = value;
                    this.RaisePropertyChanged("Login");
                }
            }
        }

        public string Address
        {
            get { return address; }
            set
            {
                if (address != value)
                {
                    address = value;
                    this.RaisePropertyChanged("Address");
                }
            }
        }
        public string Email
        {
            get { return email; }
            set
            {
                if (email != value)
                {
                    email = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                if (phoneNumber != value)
                {
                    phoneNumber = value;
                    this.RaisePropertyChanged("PhoneNumber");
                }
            }
        }

        /// <summary>
        /// The setter compares ordinally and does nothing on an equal value. Otherwise it sets
        /// ImageOpacity first, so bindings see that change before ProfilePic's. An empty or null
        /// value gives 1, and any path or data gives 0.01.
        /// </summary>
        public string ProfilePic
        {
            get { return profilePic; }
            set
            {
                if (string.Equals(profilePic, value, StringComparison.Ordinal))
                    return;

                if (string.IsNullOrEmpty(value))
                    ImageOpacity = 1;
                else
                    ImageOpacity = 0.01;

                profilePic = value;
                this.RaisePropertyChanged("ProfilePic");
            }
        }
        public ImageSource Image
        {
            get { return imageSource; }
            set
            {
                // Static object.Equals, so an unchanged reference or an equal ImageSource raises
                // no notification.
                if (Equals(imageSource, value))
                    return;

                imageSource = value;
                this.RaisePropertyChanged("Image");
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

        public double ImageOpacity
        {
            get { return imageOpacity; }
            set
            {
                if (imageOpacity != value)
                {
                    imageOpacity = value;
                    this.RaisePropertyChanged("ImageOpacity");
                }
            }
        }

        private bool err;
        /// <summary>
        /// Private wrapper over err that raises notifications under both spellings. A change
        /// through ActIndRunning therefore raises "ActIndRunning" twice and "actIndRunning" once.
        /// </summary>
        private bool actIndRunning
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

        decimal ers;
        /// <summary>
        /// Same pattern as actIndRunning, over the decimal ers.
        /// </summary>
        decimal layoutRootOpacity
        {
            get => ers;
            set
            {
                if (decimal.Equals(ers, value)) return;

                ers = value; RaisePropertyChanged("LayoutRootOpacity"); RaisePropertyChanged("layoutRootOpacity");
            }
        }

        /// <summary>
        /// Set only by ShowProgressDialog: 0.20 while busy and 1 otherwise.
        /// </summary>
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


        #endregion

        #region commands
        /// <summary>
        /// The getter builds a new Command on each read. IsNavigated blocks a second pop while the
        /// first is awaited, and the finally clears it on every path, including the catch.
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
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "BackCommand");//Back command
            }
            finally
            {
                IsNavigated = false;
            }
        });

        /// <summary>
        /// AttachProfileImage is async void and is not awaited, so exceptions it raises after its
        /// first await never reach this catch; it handles them itself.
        /// </summary>
        public Command ProfilePictureEditTapped => new Command(async () =>
        {
            try
            {
                if(CrossConnectivity.Current.IsConnected )
                    AttachProfileImage();
                else
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, IsCatch: false, "");
            }
            catch (Exception ex)
            {  
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "ProfilePicTapped");
            }
        });

        #endregion

        #region methods
        /// <summary>
        /// ON INIT PROCEDURE
        /// </summary>
        /// <param name="initData"></param>
        public async override void Init(object initData)
        {
            // Clears any busy state before the preferences are loaded.
            base.Init(initData);
            ShowProgressDialog(false);
            try
            {
                FirstName = DependencyService.Get<IUserPreferences>().GetString(Constants.FIRSTNAME);
                LastName = DependencyService.Get<IUserPreferences>().GetString(Constants.LASTNAME);
                Address = DependencyService.Get<IUserPreferences>().GetString(Constants.ADDRESS);
                Email = DependencyService.Get<IUserPreferences>().GetString(Constants.EMAIL);
                PhoneNumber = DependencyService.Get<IUserPreferences>().GetString(Constants.PHONE_NO);
                userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                ProfilePic = DependencyService.Get<IUserPreferences>().GetString(Constants.PROFILEPIC);
                Login = DependencyService.Get<IUserPreferences>().GetString(Constants.LOGIN);
                // Must come after FirstName and LastName are set: last name "B" and first name "A"
                // give "B, A".
                UserName = LastName + ", " + FirstName;
                UserDesignation = DependencyService.Get<IUserPreferences>().GetString(Constants.DESIGNATION);
                // Uses whatever PROFILEPIC holds. After a successful upload, ChangeProfilePhoto
                // has stored base64 image data there rather than a path.
                Image = globalAlert.ImageSourceConverter(ProfilePic);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "Init");

            }
        }
        /// <summary>
        ///  ON VIEW APPEARING PROCEDURE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);

                // Clears the guard when the page shows again, so Back works after returning from a
                // pushed page.
                IsNavigated = false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "ViewISAppearing");

            }
        }
        #region event handlers

        /// <summary>
        /// Sets all three busy properties together: true gives indicator on, root opacity 0.20 and
        /// layout disabled; false restores indicator off, opacity 1 and layout enabled. Exceptions
        /// are swallowed.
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

        /// <summary>
        /// Flow: show the option sheet, then for "take" or "pick" get a MediaFile, run
        /// CompressImage on its path and pass the file to ChangeProfilePhoto. Cancel, or any other
        /// answer, matches neither branch and only reaches the finally.
        /// </summary>
        public async void AttachProfileImage()
        {
            try
            {
                try
                {
                    string TakePhoto = globalAlert.GetLanguageText("MobileTag_TakePhoto", AppResources.TakePhoto);
                    string PickPhoto = globalAlert.GetLanguageText("MobileTag_PickPhoto", AppResources.MobileTag_PickPhoto);
                    string Cancel = globalAlert.GetLanguageText("Common_Cancel", AppResources.Common_Cancel);

                    var selectOptionMessage = globalAlert.GetLanguageText("MobileTag_SelecttheOption", AppResources.SelectOption);//Select the Option
                    // The buttons come from mediaOption("AT"); the branches below compare the
                    // chosen text with the localized TakePhoto and PickPhoto strings, so those
                    // strings must equal the sheet's button labels.
                    var action = await CoreMethods.DisplayActionSheet(selectOptionMessage, Cancel, null, globalAlert.mediaOption("AT"));

                   

                    if (action == TakePhoto)
                    {
                        // Without a usable camera it returns silently; the finally still clears
                        // the busy state.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            return;
                        }
                        // The 14-digit timestamp makes the name unique per second, e.g. GALTETRO_
                        // followed by the 14 digits and .jpg.
                        var strTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                        // Plugin.Media options: PhotoSize.Custom scales the photo to
                        // CustomPhotoSize percent (20) of its original size, and
                        // CompressionQuality 10 is on a 0–100 JPEG scale.
                        var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions

                        {
                            Directory = StaticLanguageTags.ApplicationName,
                            Name = "GALTETRO_" + strTime + ".jpg",
                            PhotoSize = PhotoSize.Custom,
                            CustomPhotoSize = 20,
                            CompressionQuality =10
                        });
                        if (file == null)
                            return;

                        if (file != null)
                        {
                            // On the camera path the busy state starts only after a photo comes
                            // back. The 40 ms delay yields so the indicator can render before the
                            // synchronous CompressImage call.
                            ShowProgressDialog(true);
                            await Task.Delay(40);
                            var finalFileName = DependencyService.Get<Helpers.IDownloadManager>().CompressImage(file.Path, 50);    
                        }

                        // Not awaited: control comes back here at ChangeProfilePhoto's first
                        // pending await, and the finally below then clears the busy state;
                        // ChangeProfilePhoto clears it again in its own finally.
                        ChangeProfilePhoto(file);
                        
                    }
                    else if (action == PickPhoto)
                    {
                        if (!CrossMedia.Current.IsPickPhotoSupported)
                        {
                            return;
                        }
                        var options = new PickMediaOptions
                        {
                            CustomPhotoSize = 20,
                            CompressionQuality = 10
                        };
                        // On the pick path the busy state starts before the gallery opens, so it
                        // is already set when the picker returns.
                        ShowProgressDialog(true);
                        await Task.Delay(40);
                        var pickFile = await CrossMedia.Current.PickPhotoAsync(options);

                        if (pickFile == null)
                            return;
                        if (pickFile != null)
                        {
                            var fileextension = Path.GetExtension(pickFile.Path);
                            var finalFileName = DependencyService.Get<Helpers.IDownloadManager>().CompressImage(pickFile.Path, 50);
                        }
                        // Same hand-off as the camera branch, with the same not-awaited behaviour.
                        ChangeProfilePhoto(pickFile);
                    }

                }
                catch (Exception ex)
                {
                    ShowProgressDialog(false);
                    // Messages that mention "permission" are shown as a plain alert; all others
                    // are reported as caught errors with this method's tag.
                    if (ex.Message.ToLower().Contains("permission"))
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: false, "");

                    }
                    else
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "AttachedProfileImages");
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns for an unavailable camera or
                // picker and a cancelled capture.
                ShowProgressDialog(false);
            }
        }

        /// <summary>
        /// file must be non-null: GetStream runs before the try, so its failure is not handled
        /// here. The stream is disposed in the finally.
        /// </summary>
        public async void ChangeProfilePhoto(MediaFile file)
        {
           
            var stream = file.GetStream();

            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {

                   
                        var maxFilesize = DependencyService.Get<IUserPreferences>().GetInt(Constants.ALLOWEDFILESIZE);
                        // Only the download manager's check, called with the file path and 2,
                        // decides whether the upload goes ahead.
                        var isWithinRange = DependencyService.Get<Helpers.IDownloadManager>().IsAllowedFileSize((string)file.Path, 2);

                        if (!isWithinRange)
                        {
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, AppResources.NotAllowedFileSize.Replace("[VAR]", "15"), StaticLanguageTags.Ok, this, IsCatch: false, "");
                        }

                        else
                        {
                            
                            // The preview and ProfilePic switch to the local file before the
                            // upload; none of the failure branches below restore them.
                            ProfilePic = file.Path;
                            Image = ImageSource.FromFile(ProfilePic);

                            // Reads the whole stream into one buffer sized by its Length, cast to
                            // int.
                            var imageData = new byte[stream.Length];
                            await stream.ReadAsync(imageData, 0, (int)stream.Length);

                            var fileextension = Path.GetExtension(file.Path);
                            // The extension is sent with its dot, e.g. ".jpg", along with the
                            // base64 of the bytes read above.
                            var newProfilePhoto = await App.ServiceManager.UpdateProfilePicture(userId,Convert.ToBase64String(imageData), Path.GetExtension(file.Path));

                            // The server reply is compared case-insensitively with "Success" and
                            // "Path doesn't exist"; any other reply, including null, shows the
                            // generic failure message.
                            if (String.Equals(newProfilePhoto, "Success", StringComparison.OrdinalIgnoreCase))
                            {
                                var message = globalAlert.GetLanguageText("MobileTag_ProfilePictureChanged", AppResources.MobileTag_ProfilePictureChanged);
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, message, StaticLanguageTags.Ok, this, IsCatch: false, "");
                                // Saves the base64 data rather than the path, so the next Init
                                // builds the image from that data, and sends the same string to
                                // PROFILE_PIC_CHANGED subscribers.
                                DependencyService.Get<IUserPreferences>().SetString(Constants.PROFILEPIC, Convert.ToBase64String(imageData));
                                MessagingCenter.Send<string>(Convert.ToBase64String(imageData), Constants.PROFILE_PIC_CHANGED);
                            }

                            else if (String.Equals(newProfilePhoto, "Path doesn't exist", StringComparison.OrdinalIgnoreCase))
                            {
                                var message = globalAlert.GetLanguageText("MobileTag_PleaseconfigureFileserverpathinBackOfficeglobalSettings", AppResources.MobileTag_PleaseconfigureFileserverpathinBackOfficeglobalSettings);
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, message, StaticLanguageTags.Ok, this, IsCatch: false, "");

                            }

                            else
                            {
                                var message = globalAlert.GetLanguageText("MobileTag_ChangingProfilepicturefailed", AppResources.MobileTag_ChangingProfilepicturefailed);
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, message, StaticLanguageTags.Ok, this, IsCatch: false, "");
                            }
                        }
                    

                }
                else
                {
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, IsCatch: false, "");
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "ChangeProfilePhoto");//Change profile picture
            }
            finally
            {
                // Clears the busy state on every path, whether the device was offline, the size
                // check failed, the upload finished or an exception was caught.
                ShowProgressDialog(false);
                stream.Dispose();
            }

        }
        #endregion
        /// <summary>
        /// Fetches the user by userId and replaces only Image; the text properties keep the values
        /// loaded in Init.
        /// </summary>
        public async Task GetUserInformation()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    ShowProgressDialog(true);
                    await Task.Delay(40);

                    UserProfileViewModel user = await App.ServiceManager.GetUserInfo(userId);

                    Image = globalAlert.ImageSourceConverter(user.ProfilePicture);
                }
                else
                {
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, IsCatch: false, "");
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "GetUserInformation");

            }
            // Sits after the try/catch, so it runs after the offline alert, a success or a handled
            // error alike.
            ShowProgressDialog(false);
        }

        #endregion
    }
}
