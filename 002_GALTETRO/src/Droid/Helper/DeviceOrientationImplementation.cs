/*
 * Reports whether the default display is turned sideways: rotations of 90 or 270 degrees count as
 * landscape, and 0 or 180 count as portrait. The rotation is read again on every GetOrientation
 * call. Init and the constructor do nothing.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(GALTETRO.Droid.Helper.DeviceOrientationImplementation))]
namespace GALTETRO.Droid.Helper
{
    public class DeviceOrientationImplementation : IDeviceOrientation
    {
        public DeviceOrientationImplementation()
        {
        }

        public static void Init()
        {
        }

        public DeviceOrientations GetOrientation()
        {
            var rotation = Android.App.Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.Rotation;

            return (rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270) ?
                DeviceOrientations.Landscape :
                DeviceOrientations.Portrait;
        }
    }
}
