/*
 * Handles the array of rewards produced by a wheel, within a controller's scope.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.WheelOfOffers.Infra
{
    public interface IWheelOfOffersRewardHandler
    {
        Task HandleAsync(ControllerBase controller, RewardModel[] wheelRewards);
    }
}
