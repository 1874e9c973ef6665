/*
 * Contract for the Pyramid win panel, which also serves as the fly-reward points container.
 * PyramidWinState calls ShowAsync first, then for each reward kind a show method followed by its
 * matching hide, and HideAsync last. SetGoldenState is called before the tile show methods.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Pyramid.RoundSummary.Views
{
    public interface IPyramidSummaryWinView: IRoundSummaryPartialView, IFlyRewardPointsContainer
    {
        Task ShowAsync();

        Task HideAsync();

        //Tile
        void SetGoldenState();
        Task ShowTileAsync(IContentView rewardView, string rewardDescription);
        Task ShowPromoTileAsync(IContentView rewardView);
        Task HideTileAsync();

        //Jackpot
        Task ShowJackpotTileAsync(string rewardDescription);
        Task ShowJackpotPromoTileAsync(string rewardDescription, IContentView promoView);
        Task HideJackpotTileAsync();
    }
}
