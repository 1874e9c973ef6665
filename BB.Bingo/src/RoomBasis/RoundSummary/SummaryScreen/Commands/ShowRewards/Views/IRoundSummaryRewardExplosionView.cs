/*
 * Content view for a reward explosion; callers get its show animation as an action and run it
 * themselves.
 */
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views
{
    internal interface IRoundSummaryRewardExplosionView : IContentView
    {
        AbstractAction GetShowAction();
    }
}
