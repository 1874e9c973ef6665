/*
 * Derives a stable GUID from the device's unique identifier, so the same identifier always yields
 * the same GUID.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BB.Device
{
    public class GuidFromUdidGenerator : IGuidGenerator
    {
        private const int GuidByteLength = 16;
        private readonly IDeviceInfo _deviceInfo;

        public GuidFromUdidGenerator(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public Guid GenerateGuid()
        {
            using (var hashAlgorithm = SHA256.Create())
            {
                // SHA-256 of the UTF-8 bytes gives 32 bytes, and only the first 16 are used.
                byte[] hashedBytes = hashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(_deviceInfo.DeviceUniqueIdentifier));
                
                var guidBytes = new byte[GuidByteLength];
                // The copied bytes are passed to the Guid constructor as they are, with no bits
                // changed.
                for (var i = 0; i < guidBytes.Length; ++i)
                {
                    guidBytes[i] = hashedBytes[i];
                }

                return new Guid(guidBytes);
            }
        }
    }
}
