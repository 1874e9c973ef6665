/*
 * Preloads the Bingo checkpoint resources, then opens the city tier popup controller as a child of
 * the calling controller and returns that popup's result. The city facade for the given id
 * supplies the current tier. That tier is packed with the caller's optional claimed items, rewards
 * and flags into the popup parameters. When preloading reports failure, a freshly constructed
 * result is returned and no popup controller is created.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Tiers;
using BB.Features.Inventory.Popups.Tiers.Views;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Loader;
using Core;
using Ioc;
using PackageAttributes;

namespace BB.Features.Inventory.Popups.Tiers
{
	public class OpenCityTierCollectionPopupCommand : IOpenCityTierCollectionPopupCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		/// <summary>
		/// Factory keyed by city id; it is called once per execution to get the facade for the
		/// requested city.
		/// </summary>
		private readonly Func<int, ICityFacade> _cityFacadeFactory;
		private readonly IPreloadResourcesCommand _preloadResourcesCommand;

		public OpenCityTierCollectionPopupCommand(ICreateControllerCommand createControllerCommand,
			Func<int, ICityFacade> cityFacadeFactory,
			IPreloadResourcesCommand preloadResourcesCommand)
		{
			_createControllerCommand = createControllerCommand;
			_cityFacadeFactory = cityFacadeFactory;
			_preloadResourcesCommand = preloadResourcesCommand;
		}

		public async Task<OperationResult<CityTierControllerResult>> ExecuteAsync(ControllerBase controller,
			int cityId,
			CollectionItem[] claimedCollectionItems = null,
			bool isTierCollectionCollected = false,
			RewardModel[] rewards = null,
			bool isUserAbleToPlayNowInCity = true)
		{
			// Preloading is bound to the calling controller's view context and stop token, and in
			// AskForRetry mode it may ask the user to retry before giving up.
			var isResourcesLoaded = await _preloadResourcesCommand.ExecuteAsync(
				Checkpoints.Bingo,
				controller.ViewContext,
				controller.StopToken,
				PreloadMode.AskForRetry,
				true);

			// Stop here so the popup never opens without its resources loaded.
			if (!isResourcesLoaded)
			{
				return new OperationResult<CityTierControllerResult>();
			}

			var cityFacade = _cityFacadeFactory(cityId);
			var tierInfo = cityFacade.TiersInfo;

			// The current tier is read at open time, so the popup shows the tier as it stands when
			// the command runs.
			var currentTier = tierInfo.GetCurrentTier();

			var parameters = new CityTierPopupController.Parameters
			{
				CityId = cityId,
				ClaimedCollectionItems = claimedCollectionItems,
				IsTierCollectionCollected = isTierCollectionCollected,
				Rewards = rewards,
				CurrentTier = currentTier,
				IsUserAbleToPlayNowInCity = isUserAbleToPlayNowInCity
			};
			// The popup controller is attached to the given controller, and its outcome becomes
			// this method's result.
			return await _createControllerCommand
				.CreateAndAddControllerAsync<CityTierPopupController, CityTierPopupController.Parameters, CityTierControllerResult>(controller, parameters);
		}
	}
}
