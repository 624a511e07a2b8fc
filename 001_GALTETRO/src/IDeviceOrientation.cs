/*
 * Declares a contract that returns the current orientation as a DeviceOrientations value.
 */
namespace GALTETRO
{
    public interface IDeviceOrientation
    {
        DeviceOrientations GetOrientation();
    }
}
