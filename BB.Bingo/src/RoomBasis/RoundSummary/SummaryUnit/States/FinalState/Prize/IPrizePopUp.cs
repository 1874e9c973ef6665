/*
 * Prize pop-up that is configured fluently: each With and For method returns an IPrizePopUp, so
 * calls can be chained. The settings cover bingo round or credits rewards, the summary view, city
 * progress and a free round note, and the pop-up yields a PrizePopUpResult.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Controllers;
using BB.Features.City.Models;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState.Prize
{
    internal interface IPrizePopUp : IContentViewWithResult<PrizePopUpResult>, ICancallable
    {
        IPrizePopUp WithBingoRoundReward();
        IPrizePopUp WithCreditsReward(string amount);
        IPrizePopUp ForRoundSummaryView(IRoundSummaryView view);
        IPrizePopUp WithSummaryProgress(CityProgressModel progress);
        IPrizePopUp WithFreeRoundNote(bool show);
    }
}
