/*
 * Declares platform actions: setting a page's primary colour from a colour string, checking
 * whether the device is rooted, and closing the app.
 */
namespace GALTETRO
{
    public interface IUtils
    {
        void ChangePrimaryColor(string colorvalue, string PageName);
        bool CheckDeviceIsRooted();
        void CloseApplication();
    }
}
