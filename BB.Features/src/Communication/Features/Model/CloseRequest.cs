/*
 * Close request body: the inherited session id, the id of the closed feature and the server
 * instrumentation data.
 */
using System.Collections.Generic;

namespace BB.Features.Communication.Features.Model
{
  public class CloseRequest : FeaturesRequestBase
  {
    public ulong feature_id;
    public IReadOnlyDictionary<string, object> server_instrumentation_data;
  }
}
