/*
 * Declares a contract that reports the app version as a string and the build as an integer.
 */
namespace GALTETRO
{
    public interface IAppVersion
    {
        string GetVersion();
        int GetBuild();
    }
}
