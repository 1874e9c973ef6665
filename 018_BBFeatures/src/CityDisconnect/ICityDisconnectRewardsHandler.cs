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
}
