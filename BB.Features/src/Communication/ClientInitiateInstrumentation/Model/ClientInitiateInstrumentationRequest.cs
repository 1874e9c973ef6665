/*
 * Instrumentation body: device info, session id and the AppsFlyer id.
 */
namespace BB.Features.Communication.ClientInitiateInstrumentation.Model
{
    public class ClientInitiateInstrumentationRequest : Common.Model.DeviceInfoRequestBase
    {
        public string appsflyerId;
    }
}
