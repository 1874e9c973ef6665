/*
 * Thrown by the quest-complete controller factory when the game config holds no quest data; the
 * message embeds the raw data text.
 */
using BB.Features.FeaturedSystem;

namespace BB.Features.Quests.Features
{
    public class FeatureDataInvalidException : ControllerFactoryException
    {
        public FeatureDataInvalidException(string featureData) 
            : base($"Invalid feature data: {featureData}")
        {
        }
    }
}
