/*
 * Opens a city's tier collection popup and returns an OperationResult of CityTierControllerResult.
 * Only controller and cityId are required: items and rewards default to null, the collected flag
 * to false and the play-now flag to true.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Inventory.Popups.Tiers.Views;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Inventory.Popups.Tiers
{
    public interface IOpenCityTierCollectionPopupCommand
    {
        Task<OperationResult<CityTierControllerResult>> ExecuteAsync(
            ControllerBase controller,
            int cityId,
            CollectionItem[] claimedCollectionItems = null,
            bool isTierCollectionCollected = false,
            RewardModel[] rewards = null,
            bool isUserAbleToPlayNowInCity = true);
    }
}
