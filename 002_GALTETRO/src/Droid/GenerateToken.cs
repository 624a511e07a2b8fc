/*
 * Starts RegistrationIntentService with the signed-in user's code: the service fetches the push
 * token, stores it and registers it with the server for that user.
 */
using Android.Content;
using solveMex;

[assembly: Xamarin.Forms.Dependency(typeof(GALTETRO.Droid.GenerateToken))]
namespace GALTETRO.Droid
{
    public class GenerateToken : IGenerateToken
    {
        public void GenerateDeviceToken(string userCode)
        {
            try
            {
                var context = Android.App.Application.Context;
                var intent = new Intent(context, typeof(RegistrationIntentService));
                intent.PutExtra("userCode", userCode);
                context.StartService(intent);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
