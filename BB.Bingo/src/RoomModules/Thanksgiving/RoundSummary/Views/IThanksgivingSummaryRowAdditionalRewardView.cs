/*
 * Describes an additional reward row view that takes a reward content view and returns show and
 * hide interval actions instead of running them itself.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal interface IThanksgivingSummaryRowAdditionalRewardView : IContentView, IDisposableOwner
    {
        AbstractIntervalAction GetShowAction();

        AbstractIntervalAction GetHideAction();

        void SetRewardView(IContentView view);
    }
}
