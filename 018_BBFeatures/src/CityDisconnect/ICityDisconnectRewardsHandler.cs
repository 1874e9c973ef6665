using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Rewards;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Handlers.Rewards;
using BB.Features.Handlers.Rewards.Animations;
using BB.Features.Rewards.Handlers;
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
}
