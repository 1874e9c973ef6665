/*
 * Immutable record of one impression: the feature id, trigger, source and instrumentation data.
 * The factory passes in the feature's own InstrumentationModel instance.
 */
namespace BB.Features.FeaturedSystem.Features.Model
{
    public class ImpressionModel
    {
        public readonly ulong FeatureId;
        public readonly EventTrigger Trigger;
        public readonly string Source;
        public readonly InstrumentationModel InstrumentationModel;
        
        public ImpressionModel(ulong featureId, EventTrigger trigger, string source, InstrumentationModel instrumentationModel)
        {
            FeatureId = featureId;
            Trigger = trigger;
            Source = source;
            InstrumentationModel = instrumentationModel;
        }
    }
}
