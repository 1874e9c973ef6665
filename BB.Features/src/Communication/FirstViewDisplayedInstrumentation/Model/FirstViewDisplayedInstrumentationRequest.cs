/*
 * First-view instrumentation body: device info from the base class, plus the AppsFlyer id and the
 * opening link.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.FirstViewDisplayedInstrumentation.Model
{
  public sealed class FirstViewDisplayedInstrumentationRequest : DeviceInfoRequestBase
  {
    public string appsflyerId;
    public string link;
  }
}
