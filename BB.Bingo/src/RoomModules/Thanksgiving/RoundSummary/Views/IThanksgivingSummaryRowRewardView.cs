/*
 * Describes a reward row view that receives a reward view with count text. It returns interval
 * actions for showing and hiding the row, hiding the reward, exploding it, and flying it to a
 * world position over an integer duration.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal interface IThanksgivingSummaryRowRewardView : IContentView, IDisposableOwner
    {
        void SetReward(IContentView view, string countText);

        AbstractIntervalAction GetShowRowAction();

        AbstractIntervalAction GetHideRowAction();

        AbstractIntervalAction GetHideRewardAction();

        AbstractIntervalAction GetFlyRewardAction(Vector2D targetWorldPosition, int duration);

        AbstractIntervalAction GetRewardExplosionAction();
    }
}
