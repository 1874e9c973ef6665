/*
 * A milestone view that holds another item view and takes a position given as value, max and
 * start, with start defaulting to 0.
 */
using BB.Assets;

namespace BB.Features.ScratchCards.ProgressMap.Views
{
    internal interface IMilestoneProgressView : IMilestoneItemView
    {
        void SetMilestoneItem(IMilestoneItemView itemView);
        void SetPositionProgress(int value, int max, int start = 0);
    }
}
