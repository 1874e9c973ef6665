/*
 * Returns a device GUID that persists across runs. The first call, or any call where the stored
 * value is missing or empty, gets a GUID from the injected generator, formats it with hyphens,
 * logs it, and saves it under "device_guid". Later calls return the stored value.
 */
using BB.SettingsStorage;
using XLog;

namespace BB.Device
{
    public class DeviceGuidProvider : IDeviceGuidProvider
    {
        private const string GuidKey = "device_guid";
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DeviceGuidProvider));
        private readonly ISettingsStorage _settingsStorage;
        private readonly IGuidGenerator _guidGenerator;

        public DeviceGuidProvider(ISettingsStorage settingsStorage, IGuidGenerator guidGenerator)
        {
            _settingsStorage = settingsStorage;
            _guidGenerator = guidGenerator;
        }

        public string GetGuid()
        {
            // An empty stored string is treated the same as a missing key and is regenerated.
            if (!_settingsStorage.TryGetValue(GuidKey, out string guid) || string.IsNullOrEmpty(guid))
            {
                Log.InfoFormat("Generating new device guid");

                guid = _guidGenerator.GenerateGuid().ToString("D");

                Log.InfoFormat("New device guid={0} was generated", guid);
                _settingsStorage.SetValue(GuidKey, guid);
            }

            return guid;
        }
    }
}
