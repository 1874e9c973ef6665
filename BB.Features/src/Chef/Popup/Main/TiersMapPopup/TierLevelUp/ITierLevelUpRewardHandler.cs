/*
 * Handles one tier level-up reward under a parent controller and reports whether the popup should
 * then close.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.TierLevelUp
{
    internal interface ITierLevelUpRewardHandler
    {
        Task<TierLevelUpHandlerResult> HandleAsync(ControllerBase parentController, RewardModel reward);
    }
}
