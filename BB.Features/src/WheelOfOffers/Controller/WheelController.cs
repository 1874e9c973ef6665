/*
 * Runs the wheel-of-offers popup. OnStart checks the sector count, then locks the view context.
 * Under a spinner overlay it preloads the inventory resources and loads the wheel scene, then logs
 * the offer and shows the scene as a solid popup. Before showing, InitScene fills the scene from
 * Parameters, hooks Accept and attaches a coins widget controller to the scene's balance
 * placeholder. OnAccept closes the wheel with Accept only when the player can pay the coin cost,
 * and otherwise raises the out-of-currency popup. OnStop unhooks and disposes the scene and the
 * coins widget context, which are the only state shared between these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter;
using BB.Features.Models;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote.Models;
using BB.Features.TopPanel.Widgets.Coins;
using BB.Features.WheelOfOffers.Models;
using BB.Features.WheelOfOffers.Utils;
using BB.Features.WheelOfOffers.Views;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using JetBrains.Annotations;
using Monosyne.Scene.V3;
using XLog;
using PredefinedTriggeringParams = BB.Features.FeaturedSystem.Triggering.PredefinedTriggeringParams;
using Resource = PackageAttributes.Checkpoints;

namespace BB.Features.WheelOfOffers.Controller
{
	public class WheelController : ControllerWithResultBase<WheelOfOffersResult>
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(WheelController));

		private readonly Parameters _parameters;
		private readonly GameSession _gameSession;
		private readonly Func<int, ICityFacade> _cityFacadeFactory;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly ICreateResourceCommand _resourceCommand;
		private readonly IPreloadResourcesCommand _preloadResourcesCommand;
		private readonly IGiftCenterSettings _giftCenterSettings;
		private readonly IOverlayFactory _overlayFactory;

		/// <summary>
		/// Set in OnStart after a successful load. It stays null when OnStart stopped early, so
		/// OnStop checks it before use.
		/// </summary>
		private IWheelSceneView _wheelScene;
		private IViewContext _coinsWidgetViewContext;

		public WheelController(
			Parameters parameters,
			GameSession gameSession,
			Func<int, ICityFacade> cityFacadeFactory,
			ICreateControllerCommand createControllerCommand,
			IShowPopupCommand showPopupCommand,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			ICreateResourceCommand resourceCommand,
			IPreloadResourcesCommand preloadResourcesCommand,
			IGiftCenterSettings giftCenterSettings,
			IOverlayFactory overlayFactory)
		{
			_parameters = parameters;
			_gameSession = gameSession;
			_cityFacadeFactory = cityFacadeFactory;
			_createControllerCommand = createControllerCommand;
			_showPopupCommand = showPopupCommand;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_resourceCommand = resourceCommand;
			_preloadResourcesCommand = preloadResourcesCommand;
			_giftCenterSettings = giftCenterSettings;
			_overlayFactory = overlayFactory;
		}

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			// The scene is built for exactly five sectors. Any other count ends the controller
			// with None and shows nothing.
			if (_parameters.Data.WheelSectors.Length != 5)
			{
				Log.Error($"Wheel sectors count ({5}) doesn't match data sectors count from response ({_parameters.Data.WheelSectors.Length}). Failed to show wheel.");
				Complete(WheelOfOffersResult.None);
				return;
			}

			using (var lockedContext = await ViewContext.LockAsync())
			{
				OperationResult<IWheelSceneView> getWheelSceneResult;
				// The spinner overlay covers only the downloads. It is disposed on the early
				// return as well as on success.
				using (_overlayFactory.Show(lockedContext, OverlaySettings.SpinnerWithFadeOverlay))
				{
					var inventoryCommonPreloaded = await _preloadResourcesCommand.ExecuteAsync(Resource.PopupInventoryCommon, lockedContext, StopToken);
					// When preloading fails, the scene is not requested. An empty OperationResult
					// stands in, and the check below catches it.
					getWheelSceneResult = inventoryCommonPreloaded
						? await _resourceCommand.ExecuteAsync<IWheelSceneView>("builtin/features/woo/wheel_scene.object", DownloadSettings.Default, StopToken)
						: new OperationResult<IWheelSceneView>();
					if (!getWheelSceneResult.IsCompleted || !inventoryCommonPreloaded)
					{
						Log.Error("Wheel assets download failed.");
						Complete(WheelOfOffersResult.None);
						return;
					}
				}

				_wheelScene = getWheelSceneResult.Result;
				// The controller may have been stopped during the downloads. The scene it just
				// received is then disposed here, because OnStop ran before _wheelScene was set.
				if (!IsControllerAlive)
				{
					_wheelScene.Dispose();
					Complete(WheelOfOffersResult.None);
					return;
				}

				Log.Info($"Wheel of offers started with following params: wheel type = [{_parameters.Data.WheelType}]; tier = [ {_parameters.Data.TierId}]; winner item = [{_parameters.Data.SelectedSector.ToRewardString()}]");
				// Cost entries are ordered by type and joined with ", ". For example, coins and
				// gems costs become "coins..., gems..." no matter which order the server sent.
				var costString = _parameters.Data.Cost
					.OrderBy(p => p.Type)
					.Select(p => p.ToRewardString())
					.Aggregate((i, j) => $"{i}, {j}");
				Log.Info($"Cost = [{costString}]");
				InitScene(_wheelScene);
				// Holding the lock keeps other views off the context until the popup closes. A
				// completed popup passes its result to Complete before the final Complete(None).
				var modalResult = await _showPopupCommand.ShowPopupAsync(_wheelScene, lockedContext, StopToken, ShowingBehaviors.Solid);
				if (modalResult.IsCompleted)
				{
					Complete(modalResult.Result);
				}
			}
			Complete(WheelOfOffersResult.None);
		}
		
		protected override void OnStop()
		{
			if (_wheelScene != null)
			{
				_wheelScene.Accept -= OnAccept;
				_wheelScene.Dispose();
			}
			_coinsWidgetViewContext.DisposeIfNotNull();
			_coinsWidgetViewContext = null;
		}

		protected override void OnDispose()
		{
		}

		private void InitScene([NotNull] IWheelSceneView scene)
		{
			var cityFacade = _cityFacadeFactory(_parameters.CityId);

			// The tier-completed warning appears only for the two last-chance wheel types, and
			// only when the city's tiers have more than one collection.
			bool showTierCompletedWarning = (_parameters.Data.WheelType == WheelOfOffersType.OnLastChance || _parameters.Data.WheelType == WheelOfOffersType.OnForcedLastChance)
				&& cityFacade.TiersInfo.HasMultipleCollections;

			scene.SetData(new WheelSceneView.Parameters
			{
				WheelSectors = _parameters.Data.WheelSectors,
				Cost = _parameters.Data.Cost,
				Winner = _parameters.Data.SelectedSector,
				ShowTierCompletedWarning = showTierCompletedWarning,
				ForceAccept = _parameters.Data.WheelType == WheelOfOffersType.OnForcedLastChance,
				IsSkipForbidden = string.IsNullOrEmpty(_parameters.SkipEndpoint),
				Tier = cityFacade.TiersInfo.GetTier(_parameters.CityTierId),
				CityCollectionItems = _parameters.CityCollectionItems,
				SupportsGiftCenter = _giftCenterSettings.SupportsGiftCenter,
				CityCollectionType = cityFacade.City.CollectionType
			});

			scene.Accept += OnAccept;
			// A child context owned by this controller. It is disposed and cleared in OnStop.
			_coinsWidgetViewContext = ViewContext.CreateChild();
			_createControllerCommand.CreateAndAddController<CoinsWidgetController>(this, controller =>
			{
				controller.SetViewContext(_coinsWidgetViewContext);
				controller.SetCanvas(scene.BalancePlaceholder);
			});
		}

		private async void OnAccept()
		{
			// Only the coins entry of the cost is checked. A wheel with no coin cost is always
			// accepted here. For example, a cost of 500 coins with 300 in the inventory fails the
			// check.
			var coinsCost = _parameters.Data.Cost
				.FirstOrDefault(c => c.Type == RewardType.Coins);
			var hasCurrency = coinsCost == null || _gameSession.UserInventory.Coins >= coinsCost.Amount;

			if (!hasCurrency)
			{
				// The wheel stays open after the out-of-currency popup, so the player can accept
				// again later.
				await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.OutOfCurrencyPopupDisplay, this);
				return;
			}
			_wheelScene.DoClose(WheelOfOffersResult.Accept);
		}

		public class Parameters
		{
			public WheelResultModel Data;
			public int CityId;
			public int CityTierId;
			public IReadOnlyList<CollectionItem> CityCollectionItems;
			public string AcceptEndpoint;
			public string DeclineEndpoint;
			public string SkipEndpoint;
		}
	}
}
