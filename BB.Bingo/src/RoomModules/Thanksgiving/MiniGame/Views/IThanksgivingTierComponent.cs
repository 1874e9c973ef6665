/*
 * Tier contract reporting finish and behind-finish positions, registering milestone views by
 * number at a percent position and returning them by that number.
 */
using Monosyne;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingTierComponent
    {
        Vector2D FinishLeftWorldPosition { get; }
        Vector2D FinishRightWorldPosition { get; }
        Vector2D FinishPosition { get; }
        Vector2D BehindFinishZonePosition { get; }

        void AddMilestoneView(int milestoneNumber, float positionPercent, IThanksgivingMilestoneView raceMilestoneView);
        IThanksgivingMilestoneView GetMilestoneView(int milestoneNumber);
    }
}
