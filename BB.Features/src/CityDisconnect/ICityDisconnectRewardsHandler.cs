using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Rewards;
using BB.Features.Communication.Rewards.Dto;
#pragma warning disable 618

namespace BB.Features.CityDisconnect
{
    /// <summary>
    /// Shows rewards after a disconnect; the two flags choose map-reward processing and the new UI
    /// path.
    /// </summary>
    internal interface ICityDisconnectRewardsHandler
    {
        Task HandleAsync(
            ControllerBase controller,
            IDataEnumerator<RewardDto> rewardsDto,
            bool processMapRewards,
            bool newUiEnabled);
    }

    internal static class CityDisconnectRewardsHandlerExtensions
    {
        /// <summary>
        /// The form CityDisconnectCommand calls: a round left out of the bingo game also processes the map rewards;
        /// the new UI only where the caller says so.
        /// </summary>
        public static Task HandleAsync(this ICityDisconnectRewardsHandler handler, ControllerBase controller,
            IDataEnumerator<RewardDto> rewardsDto, bool isOutGameBingoLeft, bool newUiEnabled = false)
        {
            return handler.HandleAsync(controller, rewardsDto, isOutGameBingoLeft, newUiEnabled);
        }
    }
}
