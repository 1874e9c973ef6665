/*
 * Gradual-unlock model tied to a player level; the progress bar and the reach-level popup read
 * UnlockAtLevel.
 */
namespace BB.Features.GradualUnlock.Model
{
    public class GradualUnlockAtLevelModel : GradualUnlockModel
    {
        public readonly int UnlockAtLevel;

        public GradualUnlockAtLevelModel(GradualUnlockFeature feature, 
            int unlockAtLevel) : base(feature)
        {
            UnlockAtLevel = unlockAtLevel;
        }
    }
}
