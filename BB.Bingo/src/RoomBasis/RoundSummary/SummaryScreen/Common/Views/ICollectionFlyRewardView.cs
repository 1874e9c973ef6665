/*
 * Collection fly reward view that shows an item view at a given size, with or without a frame, and
 * plays start and won animations. GetWonAnimation also returns the won animation as a non-null
 * interval action.
 */
using JetBrains.Annotations;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    public interface ICollectionFlyRewardView : IContentView
    {
        void SetItem(ICollectionItemView item, Size size, bool hasFrame);
        void ToPuzzleState();
        void PlayStartAnimation();
        void PlayItemWonAnimation();
        [NotNull] AbstractIntervalAction GetWonAnimation();
    }
}
