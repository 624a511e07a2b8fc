/*
 * Declares a contract that generates a device token from a user code.
 */
namespace GALTETRO
{
    public interface IGenerateToken
    {

        void GenerateDeviceToken(string userCode);
    }
}
