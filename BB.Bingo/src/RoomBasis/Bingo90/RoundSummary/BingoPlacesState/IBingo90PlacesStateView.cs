/*
 * Round summary state view and fly reward points container. Its awaitable methods show and hide
 * the top and other bingo places, given as integer arrays, and only HideOtherBingoPlacesAsync
 * takes no array.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.BingoPlacesState
{
    internal interface IBingo90PlacesStateView : IRoundSummaryStateView, IFlyRewardPointsContainer
    {
        Task ShowTopBingoPlacesAsync(int[] topBingoPlaces);
        Task HideTopPlacesAsync(int[] topBingoPlaces);
        Task ShowOtherBingoPlacesAsync(int[] otherBingoPlaces);
        Task HideOtherBingoPlacesNumbersAsync(int[] otherBingoPlaces);
        Task HideOtherBingoPlacesAsync();
    }
}
