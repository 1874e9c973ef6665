/*
 * Reward amount view that exposes a placeholder container node and takes the amount as a long.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    public interface IRewardAmountView : IContentView
    {
        ContainerNode Placeholder { get; }
        void SetAmount(long amount);
    }
}
