/*
 * A round prize popup whose result is Collect or CollectAndShare, with Collect as the 0 default.
 * ShowPrizePopup takes a last-round flag, a share flag and the round number.
 */
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Views
{
    internal enum ScratchCardsRoundPrizePopupResult
    {
        Collect = 0,
        CollectAndShare = 1,
    }

    internal interface IScratchCardsRoundPrizePopup : IContentViewWithResult<ScratchCardsRoundPrizePopupResult>
    {
        IRewardsComponent RoundPrizeRewardsComponent { get; }
        void ShowPrizePopup(bool lastRound, bool share, int round);
    }
}
