/*
 * Wraps server instrumentation data so readers never see null: a null dictionary is replaced with
 * a new empty one, and Empty is a shared instance built that way.
 */
using System.Collections.Generic;

namespace BB.Features.FeaturedSystem.Features.Model
{
    public class InstrumentationModel
    {
        public static readonly InstrumentationModel Empty = new InstrumentationModel(null);

        public readonly IReadOnlyDictionary<string, object> ServerInstrumentationData;

        public InstrumentationModel(IReadOnlyDictionary<string, object> serverInstrumentationData)
        {
            ServerInstrumentationData = serverInstrumentationData ?? new Dictionary<string, object>();
        }
    }
}
