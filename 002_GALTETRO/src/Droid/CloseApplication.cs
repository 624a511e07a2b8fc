/*
 * Works through the current Forms context as an activity: it finishes that activity and those
 * beneath it with the same affinity, or hides the soft keyboard from the focused view, while the
 * Firebase call drops this device's push registration.
 */
using Android.Views.InputMethods;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(GALTETRO.Droid.CloseApplication))]
namespace GALTETRO.Droid
{
	public class CloseApplication : ICloseApplication
	{
		public void CloseApp()
		{
			((Android.App.Activity)Forms.Context).FinishAffinity();
		}

		public void DismissKeyboard()
		{
			InputMethodManager inputMethodManager = Forms.Context.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;
			if (inputMethodManager != null && Forms.Context is Android.App.Activity)
			{
				Android.App.Activity activity = Forms.Context as Android.App.Activity;
				// With no focused view the token is null, and that null is passed on unchanged.
				Android.OS.IBinder token = activity.CurrentFocus == null ? null : activity.CurrentFocus.WindowToken;
				inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
			}
		}

		public int GetTaskID()
		{
			return 0;
		}

		public void RemoveToken()
		{
			Firebase.Iid.FirebaseInstanceId.Instance.DeleteInstanceId();
		}

		public void StopTask(int TaskID)
		{ }
	}
}
