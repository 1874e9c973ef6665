/*
 * Exposes the device model name as one read-only string.
 */
namespace BB.Device
{
    public interface IDeviceModelProvider
    {
        string Model { get; }
    }
}
