/*
 * The level at which the teams feature unlocks.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamsUnlockDto {
        public int unlockAtLevel;
    }
}
