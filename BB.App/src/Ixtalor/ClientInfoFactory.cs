/*
 * Builds the client description from the device info passed to the constructor. Each call reads
 * the runtime name, OS name and OS version afresh, so every call returns a new ClientInfo.
 */
using BB.Device;
using BB.Ixtalor;
using IXTALOR.Dto;

namespace BB.App.Ixtalor
{
    public class ClientInfoFactory : IClientInfoFactory
    {
        private readonly IDeviceInfo _deviceInfo;
        
        public ClientInfoFactory(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public ClientInfo CreateClientInfo()
        {
            return new ClientInfo(_deviceInfo.IxtalorRuntimeName, _deviceInfo.OsName, _deviceInfo.OsVersion);
        }
    }
}
