/*
 * Win display: reward and item views are set as lists, and one of five animations plays: a small
 * win by won count, big and progressive wins by card number, and gem and item wins with no input.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsWinView : IContentView
    {
        void SetRewardsViews(IReadOnlyList<IScratchCardsSubGameRewardView> views);
        void SetItemsViews(IReadOnlyList<IScratchCardsSubGameRewardView> views);

        Task PlaySmallWinAnimationAsync(int wonCount);
        Task PlayBigWinAnimationAsync(int cardNumber);
        Task PlayProgressiveWinAnimationAsync(int cardNumber);
        Task PlayGemWinAnimationAsync();
        Task PlayItemWinAnimationAsync();
    }
}
