/*
 * Runs the friends side panel: it hooks the popup's events while started and unhooks them on stop.
 * Opening checks the social network friends permission, or skips the check when the session
 * doesn't support friends, and triggers the permission feature if it is missing. Otherwise it
 * shows the popup, loads the current page and acts on the popup's result. Page changes go through
 * a reload-safe update that runs the fetch under an overlay with network retry and error popups.
 * When the friend total on the server no longer matches the cached list, the cache is dropped and
 * the list reloaded from the first page. Fetched pages fill one array the size of the whole list,
 * which backs the table model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Panels.Side.Friends.Models;
using BB.App.Panels.Side.Friends.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Inventory;
using BB.Features.SocialNetwork;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.User.Models;
using BB.Utils;
using Core;
using BB.SocialNetwork;
using BB.UI.ShowingBehavior;
using System;
using BB.Features.Infra;
using BB.Features.InviteFriends;
using BB.Features.Events;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using SidePanelEvents = BB.Features.Events.SidePanelEvents;

namespace BB.App.Panels.Side.Friends
{
	public class FriendsPanelController : ControllerWithResultBase
	{
		/// <summary>
		/// Success: the page was stored; ReloadNeeded: the cache was dropped because the total
		/// changed; Cancelled: the token fired; Failed: the request didn't complete and the panel
		/// was closed.
		/// </summary>
		private enum UpdateResult
		{
			Success,
			ReloadNeeded,
			Cancelled,
			Failed
		}

		private readonly IUiFactory _uiFactory;
		private readonly IFriendsDataProvider _friendsDataProvider;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly IOpenFriendsPanelCommand _openFriendsPanelCommand;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
		private readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
		private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;
		private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
		private readonly AuthenticatedSession _authenticatedSession;
		/// <summary>
		/// Cancelled once the panel has finished, so updates started through GetToken stop; being
		/// repeatable, it can issue fresh tokens afterwards.
		/// </summary>
		private readonly RepeatableCancellationTokenSource _cancellationTokenSource;
		private IFriendsPanelPopup _popup;

		/// <summary>
		/// Whole friend list indexed by position; null until the first accepted fetch and again
		/// after ResetFriendsData.
		/// </summary>
		private FriendViewModel[] ViewModels { get; set; }

		private FriendsTableModel _tableModel;

		public FriendsPanelController(IUiFactory uiFactory, IFriendsDataProvider friendsDataProvider, IFeaturedTriggeringSystem featuredTriggeringSystem, IOpenFriendsPanelCommand openFriendsPanelCommand, IShowPopupCommand showPopupCommand, Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory, ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand, IOpenFriendInventoryCommand openFriendInventoryCommand, ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand, AuthenticatedSession authenticatedSession)
		{
			_uiFactory = uiFactory;
			_friendsDataProvider = friendsDataProvider;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_openFriendsPanelCommand = openFriendsPanelCommand;
			_showPopupCommand = showPopupCommand;
			_executionStrategyBuilderFactory = executionStrategyBuilderFactory;
			_checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
			_openFriendInventoryCommand = openFriendInventoryCommand;
			_triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
			_authenticatedSession = authenticatedSession;
			// Set here, before any fetch, because the provider refuses to fetch until a page size
			// is given.
			_friendsDataProvider.PageSize = 8;
			_cancellationTokenSource = new RepeatableCancellationTokenSource();
		}

		protected override void OnInitialize()
		{
			_popup = _uiFactory.Create<IFriendsPanelPopup>()
				.WithFriends(_authenticatedSession.SupportsFriends);
		}

		/// <summary>
		/// Handlers are hooked before the panel opens so clicks during the first load are handled.
		/// </summary>
		protected override async void OnStart()
		{
			_popup.BackClicked += OnBackClicked;
			_popup.PageView.NextClicked += OnNextClicked;
			_popup.PageView.PreviousClicked += OnPreviousClicked;
			_popup.PageView.UserClicked += OnUserClicked;
			_popup.InviteClicked += OnInviteClicked;
			_popup.InventoryClicked += OnInventoryClicked;
			_popup.JoinClicked += OnJoinClicked;
			_popup.ConnectToFacebookClicked += OnConnectToFacebookClicked;
			await OpenFriendPanelAsync();
		}

		protected override void OnStop()
		{
			_popup.BackClicked -= OnBackClicked;
			_popup.PageView.NextClicked -= OnNextClicked;
			_popup.PageView.PreviousClicked -= OnPreviousClicked;
			_popup.PageView.UserClicked -= OnUserClicked;
			_popup.InviteClicked -= OnInviteClicked;
			_popup.InventoryClicked -= OnInventoryClicked;
			_popup.JoinClicked -= OnJoinClicked;
			_popup.ConnectToFacebookClicked -= OnConnectToFacebookClicked;
		}

		protected override void OnDispose()
		{
			_popup.Dispose();
		}

		/// <summary>
		/// Restores the menu button that OpenFriendPanelAsync hid.
		/// </summary>
		private void ClosePopup(FriendsPanelPopupResult result)
		{
			_popup.DoClose(result);
			DispatchBubblingEvent(SidePanelEvents.ShowMenuButtonEvent.Default);
		}

		/// <summary>
		/// The provider has already moved to the next page; the view flips only on Success, since
		/// after ReloadNeeded the data is back on page 0. IsControllerAlive guards against the
		/// controller having stopped during the await.
		/// </summary>
		private async void OnNextClicked()
		{
			var result = await UpdateFriendsWithReloadSafeAsync(
				() => _friendsDataProvider.GetNextAsync(),
				() => _friendsDataProvider.ReloadAsync(),
				GetToken()
			);

			if (result == UpdateResult.Success && IsControllerAlive)
				_popup.PageView.ShowNextPage();
		}

		private async void OnPreviousClicked()
		{
			var result = await UpdateFriendsWithReloadSafeAsync(
				() => _friendsDataProvider.GetPreviousAsync(),
				() => _friendsDataProvider.ReloadAsync(),
				GetToken()
			);

			if (result == UpdateResult.Success && IsControllerAlive)
				_popup.PageView.ShowPreviousPage();
		}

		/// <summary>
		/// Only cells whose data is a FriendData select a friend.
		/// </summary>
		private void OnUserClicked(Index index)
		{
			if (_tableModel.Data(index) is FriendData data)
			{
				_popup.Friend = data;
			}
		}

		private void OnBackClicked()
		{
			ClosePopup(FriendsPanelPopupResult.Default);
		}

		/// <summary>
		/// The child view context lives until the inventory command finishes; its callback closes
		/// this panel.
		/// </summary>
		private async void OnInventoryClicked(FriendViewModel viewModel)
		{
			using (var childContext = ViewContext.CreateChild())
			{
				var userModel = new UserModel(viewModel.UserName, viewModel.Id, viewModel.Avatar, viewModel.AvatarFrameId, true);

				await _openFriendInventoryCommand.ExecuteAsync(this, InventoryTab.CollectionItems, userModel, childContext, () =>
				{
					ClosePopup(FriendsPanelPopupResult.Default);
				});
			}
		}

		/// <summary>
		/// The join is only recorded in the popup result here; HandlePopupResult turns it into a
		/// JoinToFriendCityEvent once the popup task completes.
		/// </summary>
		private void OnJoinClicked(FriendViewModel viewModel)
		{
			var result = new FriendsPanelPopupResult
			{
				Action = FriendPanelAction.Join,
				UserId = viewModel.Id,
				CityId = viewModel.CityId
			};

			ClosePopup(result);
		}

		private async void OnInviteClicked()
		{
			using (var childContext = ViewContext.CreateChild())
			{
				await _openFriendsPanelCommand.OpenFriendsPanelAsync(this, PredefinedTriggeringParams.NoFriendsPermission, InvitePopupTab.Email, "FriendsPanel", childContext);
			}
		}

		private async void OnConnectToFacebookClicked()
		{
			await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.SyncFacebook, LoginSource.Quests);
		}

		private async Task OpenFriendPanelAsync()
		{
			// The || short-circuits, so sessions without friends support never ask the social
			// network.
			var hasPermission = !_authenticatedSession.SupportsFriends
								|| await _checkSocialNetworkPermissionCommand.CheckAsync(SocialNetworkPermission.Friends);

			if (hasPermission)
			{
				// Order matters: hide the menu button, run the panel until it closes, cancel any
				// pending updates, then show the button again.
				DispatchBubblingEvent(SidePanelEvents.HideMenuButtonEvent.Default);
				await OpenFriendPanelInternalAsync();
				_cancellationTokenSource.Cancel();
				DispatchBubblingEvent(SidePanelEvents.ShowMenuButtonEvent.Default);
			}
			else
			{
				await AskFriendsPermissionAsync();
			}
		}

		private async Task OpenFriendPanelInternalAsync()
		{
			var behavior = ShowingBehaviors.Move;
			behavior.ShowOptions |= ShowingBehaviorOptions.ContextCancellable;
			behavior.ShowOptions |= ShowingBehaviorOptions.OpenMainMenu;

			// Not awaited yet, so the first page loads while the popup is already on screen.
			var showPopupTask = _showPopupCommand.ShowPopupAsync(this, _popup, behavior);

			if (_authenticatedSession.SupportsFriends)
			{
				// Keeps the page view on the provider's current page before the reload fetches it.
				_popup.PageView.GoToPage(_friendsDataProvider.PageIndex);

				// update list to get initial amount of friends from server.
				await UpdateFriendsWithReloadSafeAsync(
					() => _friendsDataProvider.ReloadAsync(),
					() => _friendsDataProvider.ReloadAsync(),
					GetToken()
				);
			}

			if (IsControllerAlive)
			{
				// The popup result is awaited only while the controller is alive; a cancelled or
				// failed show yields no result to handle.
				var result = await showPopupTask;

				if (result.IsCompleted)
					HandlePopupResult(result.Result);
			}
		}

		private Task AskFriendsPermissionAsync()
		{
			return _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.NoFriendsPermission, this);
		}

		private void HandlePopupResult(FriendsPanelPopupResult result)
		{
			if (result.Action == FriendPanelAction.Join)
			{
				DispatchBubblingEvent(new JoinToFriendCityEvent(result.UserId, result.CityId));
			}
		}

		/// <summary>
		/// Returns the first update's result even when a reload ran, so callers see ReloadNeeded
		/// and don't flip the page. The reload's own result is ignored, and cancellation from
		/// either call becomes Cancelled.
		/// </summary>
		private async Task<UpdateResult> UpdateFriendsWithReloadSafeAsync(Func<Task<FriendViewModel[]>> updateFunc, Func<Task<FriendViewModel[]>> reloadFunc, CancellationToken token)
		{
			try
			{
				var updateResult = await UpdateFriendsAsync(updateFunc, token);

				if (updateResult == UpdateResult.ReloadNeeded)
					await UpdateFriendsAsync(reloadFunc, token);

				return updateResult;
			}
			catch (OperationCanceledException)
			{
				return UpdateResult.Cancelled;
			}
		}

		private async Task<UpdateResult> UpdateFriendsAsync(Func<Task<FriendViewModel[]>> func, CancellationToken token)
		{
			OperationResult<FriendViewModel[]> result;

			// The overlay and child view context are disposed as soon as the request ends,
			// whatever its outcome.
			using (_popup.PageView.ShowOverlay())
			{
				using (var childViewContext = ViewContext.CreateChild())
				{
					// Retries after a connection-lost popup when there is no internet, and shows
					// an error popup with code 15100 for recoverable exceptions.
					result = await _executionStrategyBuilderFactory()
								.ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, token)
								.ShowErrorPopupIfRecoverableException(15100, childViewContext, token)
								.Build<FriendViewModel[]>()
								.ExecuteAsync(func, token);
				}
			}

			// Checked after the request so a cancelled update never touches the cache or view; the
			// exception is caught in UpdateFriendsWithReloadSafeAsync.
			token.ThrowIfCancellationRequested();

			if (result.IsCompleted)
			{
				var viewModel = result.Result;

				// A page is accepted while there is no cache or the cached length still matches
				// the latest total, e.g. 20 cached but 21 reported resets everything and asks for
				// a reload.
				if (ViewModels == null || ViewModels.Length == _friendsDataProvider.FriendsTotal)
				{
					UpdateFriendsData(viewModel);

					return UpdateResult.Success;
				}

				ResetFriendsData();

				return UpdateResult.ReloadNeeded;
			}

			// A request that didn't complete closes the whole panel.
			ClosePopup(FriendsPanelPopupResult.Default);

			return UpdateResult.Failed;
		}

		private void UpdateFriendsData(FriendViewModel[] viewModels)
		{
			// Sized once from the total of the first accepted response; later pages are only
			// accepted while that total is unchanged.
			if (ViewModels == null)
				ViewModels = new FriendViewModel[_friendsDataProvider.FriendsTotal];

			// Writes the page at its offset, e.g. FirstIndex 8 with 8 items fills slots 8 to 15.
			for (var i = 0; i < viewModels.Length; i++)
				ViewModels[_friendsDataProvider.FirstIndex + i] = viewModels[i];

			// The table model is built once over the shared array; later pages just invalidate it
			// so it redraws from the same array.
			if (_tableModel == null)
			{
				var columns = TableParameters.CalculateItemsAmountCeiling(ViewModels.Length, 4, 2) / 2;
				_tableModel = new FriendsTableModel(columns, 2, ViewModels);
				_popup.PageView.TableModel = _tableModel;
			}
			else
			{
				_tableModel.Invalidate();
			}

			_popup.FriendsTotal = _friendsDataProvider.FriendsTotal;
			_popup.FriendsOnline = _friendsDataProvider.FriendsOnline;
		}

		/// <summary>
		/// Clears the pages, the provider's page index, the table and the cache, so the next
		/// accepted fetch rebuilds all of them from the new total.
		/// </summary>
		private void ResetFriendsData()
		{
			_popup.PageView.ResetPages();
			_friendsDataProvider.Reset();
			_tableModel = null;
			ViewModels = null;
		}

		private CancellationToken GetToken()
		{
			// A new linked source per call; its token fires when either the panel's source or the
			// controller's StopToken is cancelled.
			return CancellationTokenSource.CreateLinkedTokenSource(_cancellationTokenSource.Token, StopToken).Token;
		}
	}
}
