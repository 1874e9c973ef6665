/*
 * An immutable holder for the level at which unlocking happens.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamsGradualUnlockModel
    {
        public readonly int UnlockLevel;

        public TeamsGradualUnlockModel(int unlockLevel)
        {
            UnlockLevel = unlockLevel;
        }
    }
}
