/*
 * Exposes the engine clock, Monosyne.Time.Now, as device time.
 */
using System;

namespace BB.Features.Utils.TimeServices.Device
{
    public class DeviceTimeProvider : IDeviceTimeProvider
    {
        public DateTime Now => Monosyne.Time.Now;
    }
}
