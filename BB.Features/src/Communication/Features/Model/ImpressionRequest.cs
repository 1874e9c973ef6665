/*
 * Impression report naming a feature id, an event id and a source string, plus a read-only map of
 * server instrumentation data.
 */
using System.Collections.Generic;

namespace BB.Features.Communication.Features.Model
{
    public class ImpressionRequest: FeaturesRequestBase
    {
        public ulong feature_id;
        public int event_id;
        public string source;
        public IReadOnlyDictionary<string, object> server_instrumentation_data;
    }
}
