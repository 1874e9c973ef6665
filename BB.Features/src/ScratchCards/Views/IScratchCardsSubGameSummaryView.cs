/*
 * A summary popup with a Unit result; SetRewards takes the summary item views, a total amount
 * string and the additional item views in a single call.
 */
using System.Collections.Generic;
using BB.Assets;
using Monosyne;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSubGameSummaryView : IContentViewWithResult<Unit>
    {
        void SetRewards(
            IReadOnlyList<IScratchCardsSubGameSummaryItemView> items,
            string totalAmount,
            IReadOnlyList<IScratchCardsSubGameSummaryAdditionalItemView> additionalItems);
    }
}
