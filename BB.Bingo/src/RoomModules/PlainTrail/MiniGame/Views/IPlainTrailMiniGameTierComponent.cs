/*
 * Holds mini-game milestone views by milestone number at a progress position, so a view added
 * under a number can later be fetched by that number.
 */
using Monosyne;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameTierComponent
    {
        void AddMilestoneView(
            int milestoneNumber,
            float progressPosition,
            IPlainTrailMiniGameMilestoneView milestoneView);

        IPlainTrailMiniGameMilestoneView GetMilestoneView(int milestoneNumber);
    }
}
