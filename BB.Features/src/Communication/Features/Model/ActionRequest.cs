/*
 * Action request body: the inherited session id plus read-only client and server instrumentation
 * maps, filled in by FeaturesApi.ActionAsync.
 */
using System.Collections.Generic;

namespace BB.Features.Communication.Features.Model
{
  public class ActionRequest : FeaturesRequestBase
  {
    public IReadOnlyDictionary<string, object> client_instrumentation_data;
    public IReadOnlyDictionary<string, object> server_instrumentation_data;
  }
}
