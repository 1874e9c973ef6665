/*
 * Holds the feature whose unlock triggered a flow.
 */
namespace BB.Features.GradualUnlock.Model
{
    public class GradualUnlockTriggerModel
    {
        public readonly GradualUnlockFeature UnlockedFeature;

        public GradualUnlockTriggerModel(GradualUnlockFeature unlockedFeature) => UnlockedFeature = unlockedFeature;
    }
}
