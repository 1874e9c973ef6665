/*
 * Extends the reward list row with a container node for an explosion effect and a setter that
 * takes the amount as already formatted text.
 */
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views
{
    internal interface IRoundSummaryDefaultListRowView : IRoundSummaryRewardsListRowView
    {
        ContainerNode ExplosionPlaceholder { get; }
        void SetAmount(string amount);
    }
}
