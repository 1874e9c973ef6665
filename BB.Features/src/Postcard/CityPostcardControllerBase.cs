/*
 * Drives a city postcard popup from setup to result. OnInitialize resolves the city facade for the
 * configured city id and creates the postcard content. It then sets the popup's load flags and
 * rewards title, attaches child controllers into the popup's containers, and builds the showing
 * behavior. OnStart subscribes to popup events, starts filling dynamic info in the background,
 * awaits the popup and completes with its result; OnStop unsubscribes. A load request fetches city
 * assets, then either closes with StartGame or raises a failure event and closes. Subclasses
 * supply the custom transitions and the badge parameters.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.LoadAssets;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.CollectionPass.Indication;
using BB.Features.Events;
using BB.Features.Inventory;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.Postcard.Badges;
using BB.Features.Postcard.Builders;
using BB.Features.Postcard.Collections;
using BB.Features.Postcard.Common;
using BB.Features.Postcard.Events;
using BB.Features.Postcard.Views;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.Postcard
{
	public abstract class CityPostcardControllerBase : ControllerWithResultBase <PostcardResult>
	{
		/// <summary>
		/// Rewards titles picked in SetupCollectionsTitle from the city's collection type and
		/// whether its current tier is being recompleted.
		/// </summary>
		private const string CompletionRewardTitle = "Collection Completion Rewards";
		private const string RecompletionRewardTitle = "Re-Completion Rewards";
		private const string CompleteToWinTitle = "Complete to Win";
		private const string CompleteAgainToWinTitle = "Complete Again to Win";

		private static readonly Logger Log = LogManager.Default.GetLogger("PostcardController");

		private readonly PostcardController.Parameters _parameters;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly Func<int, ICityFacade> _cityFacadeFactory;
		private readonly Func<int, ICityAssetsLoader> _cityAssetsLoaderFactory;
		private readonly IPostcardFactory _postcardContentFactory;
		private readonly ILocker _locker;
		private readonly IShowingBehaviorBuilder _showingBehaviorBuilder;
		private readonly IOpenUserInventoryCommand _openUserInventoryCommand;
		private readonly IFillPostcardDynamicInfoCommand _fillPostcardDynamicInfoCommand;
		private readonly global::EventStream.IEventStream _eventStream;
		private readonly ILoadCityAssetsCommand _loadCityAssetsCommand;
		private readonly ICreateControllerCommand _createControllerCommand;

		/// <summary>
		/// Number formatting per reward type handed to the rewards controller: coin rewards use
		/// PointsComma, credit rewards use ValueComma.
		/// </summary>
		private readonly Dictionary <RewardType, TextModes> _rewardsTextModesSettings = new Dictionary <RewardType, TextModes> ()
		{
			{ RewardType.Coins, TextModes.PointsComma },
			{ RewardType.DailyCoins, TextModes.PointsComma },
			{ RewardType.Credits, TextModes.ValueComma },
			{ RewardType.DailyCredits, TextModes.ValueComma },
		};

		/// <summary>
		/// Created in OnInitialize; Close, OnStart, OnStop and OnDispose all dereference it, so
		/// OnInitialize has to run before any of them.
		/// </summary>
		private IPostcardContent _content;
		/// <summary>
		/// Built at the end of OnInitialize; OnStart and OnClosing set transitions on it, as do the
		/// subclass hooks.
		/// </summary>
		protected IPostcardShowingBehavior ShowingBehavior;
		protected ICityFacade CityFacade;
		protected readonly IControllerFactory ControllerFactory;

		protected CityPostcardControllerBase (
			PostcardController.Parameters parameters, IControllerFactory controllerFactory,
			IShowPopupCommand showPopupCommand, Func <int, ICityFacade> cityFacadeFactory,
			Func <int, ICityAssetsLoader> cityAssetsLoaderFactory, IPostcardFactory postcardContentFactory,
			ILocker locker, IShowingBehaviorBuilder showingBehaviorBuilder,
			IOpenUserInventoryCommand openUserInventoryCommand,
			IFillPostcardDynamicInfoCommand fillPostcardDynamicInfoCommand,
			global::EventStream.IEventStream eventStream, ILoadCityAssetsCommand loadCityAssetsCommand,
			ICreateControllerCommand createControllerCommand)
		{
			_parameters = parameters;
			ControllerFactory = controllerFactory;
			_showPopupCommand = showPopupCommand;
			_cityFacadeFactory = cityFacadeFactory;
			_cityAssetsLoaderFactory = cityAssetsLoaderFactory;
			_postcardContentFactory = postcardContentFactory;
			_locker = locker;
			_showingBehaviorBuilder = showingBehaviorBuilder;
			_openUserInventoryCommand = openUserInventoryCommand;
			_fillPostcardDynamicInfoCommand = fillPostcardDynamicInfoCommand;
			_eventStream = eventStream;
			_loadCityAssetsCommand = loadCityAssetsCommand;
			_createControllerCommand = createControllerCommand;
		}

		/// <summary>
		/// Ends the popup with a Close result, which makes OnClosing pick the plain close
		/// transition.
		/// </summary>
		public void Close ()
		{
			_content.Popup.DoClose (PostcardResult.Close);
		}

		protected override void OnInitialize ()
		{
			// The city id comes from the connection settings; the facade supplies the city model,
			// lock state, type and tier info used by every setup step below.
			CityFacade = _cityFacadeFactory (_parameters.CityConnectionSettings.CityId);

			_content = _postcardContentFactory.Create (CityFacade);
			// Loading is offered only when the assets loader for this city reports its assets are
			// not already loaded.
			_content.Popup.CanLoad = !_cityAssetsLoaderFactory (_content.CityId).AreAssetsLoaded ();
			// Auto-loading needs both an unlocked city and the AutoLoad parameter.
			_content.Popup.AutoLoad = !CityFacade.Locked && _parameters.AutoLoad;

			SetupCollectionsTitle (_content);
			SetupCityBadges (_content);

			// The tiers controller is added only for cities with collections, and card rewards
			// only for the Card collection type, so a Puzzle city gets tiers but no rewards
			// controller.
			if (CityFacade.City.HasCollections)
			{
				SetupCollectionTiers (_content);
			}

			if (CityFacade.City.CollectionType == CollectionType.Card)
			{
				SetupCollectionCardRewards (_content);
			}

			// The showing behavior needs the finished content, so it is built after all containers
			// have been filled.
			ShowingBehavior = _showingBehaviorBuilder.Build (_parameters.Position, _content);
			// Slots cities get no collection pass indication.
			if (CityFacade.Type != CityType.Slots)
			{
				CreateCollectionPassIndicationController();
			}			

		}

		/// <summary>
		/// Handlers are attached before the popup is shown so that no Appeared, Closing or click
		/// event is missed.
		/// </summary>
		protected override async void OnStart ()
		{
			_content.Popup.Appeared += OnAppeared;
			_content.Popup.Disappearing += OnDisappearing;
			_content.Popup.Closing += OnClosing;
			_content.Popup.RewardsClicked += OnRewardsClicked;
			_content.Popup.LoadRequested += OnLoadRequested;
			_content.Popup.PlayButtonClicked += OnPlayButtonClicked;

			// Runs after ShowingBehavior exists, so a subclass can override the default open
			// transition.
			if (_parameters.UseHorizontalOpenAnimation)
			{
				SetCustomOpenAnimation ();
			}

			Log.Info (
				$"Postcard for {CityFacade.Type} (Name: {CityFacade.City.Name}, Id: {CityFacade.City.Id}, Prefix: {CityFacade.City.Prefix}) will be shown.");

			// Not awaited: the popup appears at once and the dynamic data is filled in while it is
			// visible.
			FillDynamicInfoToPostcardPopupAsync ().AvoidUnobserved ();

			OperationResult <PostcardResult> popupUpdateTask = await _showPopupCommand.ShowPopupAsync (
				_content.Popup,
				ViewContext,
				StopToken,
				ShowingBehavior);

			// A cancelled show (for example when StopToken fires) completes as Close; otherwise
			// the popup's own result is passed on.
			Complete (popupUpdateTask.IsCancelled ? PostcardResult.Close : popupUpdateTask.Result);
		}

		protected override void OnStop ()
		{
			_content.Popup.Appeared -= OnAppeared;
			_content.Popup.Disappearing -= OnDisappearing;
			_content.Popup.Closing -= OnClosing;
			_content.Popup.RewardsClicked -= OnRewardsClicked;
			_content.Popup.LoadRequested -= OnLoadRequested;
			_content.Popup.PlayButtonClicked -= OnPlayButtonClicked;
		}

		protected override void OnDispose ()
		{
			_content.Dispose ();
		}

		/// <summary>
		/// Uses DisposeToken rather than StopToken, so filling keeps going until the controller is
		/// disposed. A cancellation is logged as an error only when the dispose token did not cause
		/// it.
		/// </summary>
		private async Task FillDynamicInfoToPostcardPopupAsync ()
		{
			IOperationResult result = await _fillPostcardDynamicInfoCommand.ExecuteAsync (_content, DisposeToken);

			if (result.IsCancelled)
			{
				if (!DisposeToken.IsCancellationRequested) // wasn't manually stopped
				{
					Log.Error (
						$"Actual data for city postcard is not shown. City details: {CityFacade.Type} (Name: {CityFacade.City.Name}, Id: {CityFacade.City.Id}, Prefix: {CityFacade.City.Prefix}).");
				}
			}
		}

		private void UpdateLoadCityProgress (float value)
		{
			_content.Popup.SetLoadCityProgress (value);
		}

		/// <summary>
		/// Locked cities ignore the rewards click; otherwise the user inventory opens on the
		/// collection items tab for this city.
		/// </summary>
		private async void OnRewardsClicked ()
		{
			if (_content.Locked)
			{
				Log.Trace ("Can not show collection items. City is locked.");
				return;
			}

			await _openUserInventoryCommand.ExecuteAsync (
				this, InventoryTab.CollectionItems, _content.CityId, _parameters.PopupViewContext, false);
		}

		/// <summary>
		/// Sends an analytics event with the city id and the seconds since app start as a float;
		/// the send is not awaited.
		/// </summary>
		private void OnPlayButtonClicked ()
		{
			_eventStream.SendAsync (
				GeneratedEvents.CITY_POSTCARD_CLICKED (_content.CityId, (float) Time.SinceAppStart.TotalSeconds));
		}

		/// <summary>
		/// Detaches itself first, so repeated load requests start the asset load only once.
		/// </summary>
		private void OnLoadRequested ()
		{
			_content.Popup.LoadRequested -= OnLoadRequested;
			LoadCityAssets ();
		}

		/// <summary>
		/// Unlocking when the popup has appeared and locking again when it starts disappearing
		/// brackets the time the popup is fully on screen.
		/// </summary>
		private void OnAppeared ()
		{
			_locker.Unlock ();
		}

		private void OnDisappearing (PostcardResult result)
		{
			_locker.Lock ();
		}

		/// <summary>
		/// Picks the exit transition: a cancelled operation or Close uses the close transition,
		/// StartGame uses the play transition, and any other result is left to the subclass.
		/// </summary>
		private void OnClosing (OperationResult <PostcardResult> operation)
		{
			if (operation.IsCancelled || operation.Result == PostcardResult.Close)
			{
				ShowingBehavior.SetCloseTransition ();
				return;
			}

			if (operation.Result == PostcardResult.StartGame)
			{
				ShowingBehavior.SetPlayTransition ();
				return;
			}

			SetCustomClosingAnimation (operation);
		}

		protected abstract void SetCustomOpenAnimation ();
		protected abstract void SetCustomClosingAnimation (OperationResult <PostcardResult> operation);

		/// <summary>
		/// Rewards are drawn in the popup's rewards container with the reward size from the
		/// content, and ShowOwn is false.
		/// </summary>
		private void SetupCollectionCardRewards (IPostcardContent content)
		{
			var parameters = new RewardsControllerParameters
			{
				CityId = content.CityId,
				RewardSize = content.RewardSize,
				TextModesSettings = _rewardsTextModesSettings,
				ShowOwn = false
			};

			RewardsController rewardsController = ControllerFactory.CreateEx<RewardsController, RewardsControllerParameters> (parameters)
				.WithCanvas (content.Popup.RewardsContainer)
				.Build ();

			AddController (rewardsController);
		}

		/// <summary>
		/// Badge parameters come from the subclass; the controller is drawn in the popup's badges
		/// container.
		/// </summary>
		private void SetupCityBadges (IPostcardContent content)
		{
			var badgeParameters = BuildBadgeParameters (content.CityId);

			PostcardBadgeController badgeController = ControllerFactory.CreateEx<PostcardBadgeController, PostcardBadgeController.Parameters> (badgeParameters)
				.WithCanvas (content.Popup.BadgesContainer)
				.Build ();

			AddController (badgeController);
		}

		/// <summary>
		/// The tiers controller shares the badges container with the badge controller.
		/// </summary>
		private void SetupCollectionTiers (IPostcardContent content)
		{
			var parameters = BuildCollectionsParameters ();

			PostcardCollectionsController controller = ControllerFactory.CreateEx<PostcardCollectionsController, PostcardCollectionsParameters> (parameters)
				.WithCanvas (content.Popup.BadgesContainer)
				.Build ();

			AddController (controller);
		}

		private void SetupCollectionsTitle (IPostcardContent content)
		{
			// Stays empty for collection types other than Card and Puzzle, so the rewards title is
			// then cleared.
			var title = string.Empty;

			CollectionType collectionType = CityFacade.City.CollectionType;
			bool isRecompleting = CityFacade.TiersInfo.GetCurrentTier().IsInRecompleteState();

			switch (collectionType)
			{
				case CollectionType.Card:
					title = isRecompleting ? RecompletionRewardTitle : CompletionRewardTitle;
					break;
				case CollectionType.Puzzle:
					title = isRecompleting ? CompleteAgainToWinTitle : CompleteToWinTitle;
					break;
			}

			content.Popup.RewardsTitle.ChangeText (title);
		}
		
		/// <summary>
		/// HasOneTier is the inverse of HasMultipleCollections; Tier is the current tier, the same
		/// one the title logic checks for recompletion.
		/// </summary>
		private PostcardCollectionsParameters BuildCollectionsParameters ()
		{
			CityModel city = CityFacade.City;
			ITiersInfo tiersInfo = CityFacade.TiersInfo;

			return new PostcardCollectionsParameters
			{
				Category = city.Category,
				IsBonus = city.Bonus,
				Popup = _content.Popup,
				HasOneTier = !tiersInfo.HasMultipleCollections,
				Tier = tiersInfo.GetCurrentTier(),
				CollectionType = city.CollectionType
			};
		}
		internal abstract PostcardBadgeController.Parameters BuildBadgeParameters (int cityId);
		
		/// <summary>
		/// Progress is reported to the popup through UpdateLoadCityProgress, and the load is
		/// cancelled with StopToken. After the await the controller may already be gone, so
		/// IsControllerDead is checked before the popup is touched. On success the popup closes
		/// with StartGame; on failure a bubbling event tells parent controllers, and the popup
		/// closes as Close.
		/// </summary>
		private async void LoadCityAssets ()
		{
			var result = await _loadCityAssetsCommand.ExecuteAsync (
				_content.CityId, CityFacade.Type, UpdateLoadCityProgress, _parameters.PopupViewContext,
				StopToken);

			if (IsControllerDead)
			{
				return;
			}

			if (result)
			{
				_content.Popup.DoClose (PostcardResult.StartGame);
			}
			else
			{
				DispatchBubblingEvent (PostcardCityAssetsLoadFailEvent.Instance);

				Close ();
			}
		}

		/// <summary>
		/// Creates the indication controller through the command with this controller as parent,
		/// bound to the postcard popup.
		/// </summary>
		private void CreateCollectionPassIndicationController()
		{
			var parameters = new CollectionPassIndicationController.Parameters(_content.Popup);
			_createControllerCommand.CreateAndAddController<CollectionPassIndicationController, CollectionPassIndicationController.Parameters>(
				this, parameters
			);

		}
	}

	/// <summary>
	/// Async event that carries a city's connection settings together with its city type.
	/// </summary>
	public class GameStartRequestedEvent : AsyncEvent
	{
		public readonly Features.Communication.City.CityConnectionSettings CityConnectionSetttings;
		public readonly CityType CityType;

		public GameStartRequestedEvent (Features.Communication.City.CityConnectionSettings cityData, CityType cityType)
		{
			CityConnectionSetttings = cityData;
			CityType = cityType;
		}
	}
}
