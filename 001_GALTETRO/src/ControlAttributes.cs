/*
 * Declares enums for device orientation (including an Undefined value) and combo keyboard mode.
 */
namespace GALTETRO
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait
    }

    public enum ComboKeyboard
    {
        Text,
        None
    }
}
