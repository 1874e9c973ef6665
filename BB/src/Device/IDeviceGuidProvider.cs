/*
 * Returns a device identifier as a string from a single method.
 */
namespace BB.Device
{
    public interface IDeviceGuidProvider
    {
        string GetGuid();
    }
}
