/*
 * Carries the client's version, device type, platform, type and ruid in a static-data request.
 */
namespace BB.Features.Communication.StaticData.Model
{
    public class StaticDataRequest
    {
        public string version;
        public int clientVersion;
        public int isNewClient;
        public string clientDeviceType;
        public string platform;
        public int type;
        public string ruid;
    }
}
