/*
 * Checks the forgot-password popup before it is sent: the user name and the chosen recovery value
 * (e-mail for option 0, mobile number for 1, a last password for 2) must be filled. Returns
 * Constants.SUCCESS, or the message to show.
 */
using GALTETRO.Global;
using GALTETRO.Resx;
using Xamarin.Forms;

namespace GALTETRO
{
    public static class ForgotPasswordValidation
    {
        public static string Validator(string userName, int selectedIndex, string value)
        {
            if (string.IsNullOrWhiteSpace(userName))
                return AppResources.EnterUsername;
            if (string.IsNullOrWhiteSpace(value))
            {
                string field;
                if (selectedIndex == 0)
                    field = App.GlobalAlertManager.GetLanguageText("MobileTag_Email", AppResources.MobileTag_Email);
                else if (selectedIndex == 1)
                    field = App.GlobalAlertManager.GetLanguageText("MobileTag_MobileNumber", AppResources.MobileTag_MobileNumber);
                else
                    field = AppResources.LastPassword.Replace("[VAR]", DependencyService.Get<IUserPreferences>().GetInt(Constants.LASTKNOWNPASSWORDCOUNT).ToString());
                return App.GlobalAlertManager.GetLanguageText("MobileTag_Enterthefollowingfields", AppResources.MobileTag_Enterthefollowingfields).Replace("[VAR1]", field);
            }
            return Constants.SUCCESS;
        }
    }
}
