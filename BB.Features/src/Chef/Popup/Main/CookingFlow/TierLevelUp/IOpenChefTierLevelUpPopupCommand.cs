/*
 * Opens the tier level up popup under a parent controller for a level-up reward and returns a Unit
 * operation result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp
{
    interface IOpenChefTierLevelUpPopupCommand
    {
        Task<OperationResult<Unit>> ExecuteAsync(ControllerBase parentController, IViewContext viewContext, RewardModel levelUpReward);
    }
}
