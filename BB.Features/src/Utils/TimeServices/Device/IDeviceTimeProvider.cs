using System;

namespace BB.Features.Utils.TimeServices.Device
{
    /// <summary>
    /// The current time as the device's clock gives it.
    /// </summary>
    public interface IDeviceTimeProvider
    {
        DateTime Now { get; }
    }
}
