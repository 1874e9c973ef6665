/*
 * Holds a single unlock level that is fixed once at construction.
 */
namespace BB.Features.Teams.Common.Models
{
    public class ClansGradualUnlockModel
    {
        public readonly int UnlockLevel;

        public ClansGradualUnlockModel(int unlockLevel)
        {
            UnlockLevel = unlockLevel;
        }
    }
}
