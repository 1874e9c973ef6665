/*
 * Runs the add-friends popup: it builds the view, chooses a layout from the social settings and
 * embeds a child controller that shows the current user's id. OnStart wires the view and
 * friend-event handlers, then awaits the popup and completes the controller with Unit.Nothing when
 * it returns, or cancels if the controller died meanwhile; OnStop unwires them and disposes the
 * view. A search stores the found user in _userModel and its id in _userSearchId, which the add,
 * accept and profile handlers then use. Friend events switch the view's layout only when they
 * concern that found user.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.InGameNotifications;
using BB.Features.InviteFriends;
using BB.Features.Inventory;
using BB.Features.LinkTrackerService;
using BB.Features.SocialNetwork;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.TextCommunicator;
using BB.Features.User.CopyBingoId;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.SocialNetwork;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;
using DynamicConfig;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Controllers
{
	public class NewFriendsCenterAddFriendsController : ControllerWithResultBase<Unit>
	{
		public sealed class Parameters
		{
			/// <summary>
			/// Only read in SetupPopup, where it is handed to the navigation component to set up
			/// its buttons.
			/// </summary>
			public readonly bool IsStandalone;

			public Parameters(bool isStandalone)
			{
				IsStandalone = isStandalone;
			}
		}

		public override bool HasFastInitialization => true;

		private readonly Parameters _parameters;
		private readonly GameSession _session;
		private readonly InviteSettings _inviteSettings;
		private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
		private readonly ITextCommunicator _textCommunicator;
		private readonly IOverlayFactory _overlayFactory;
		private readonly ILinkTrackerService _linkTrackerService;
		/// <summary>
		/// Built in the constructor with the selection limit from dynamic config;
		/// InviteFriendsAsync disables all friends before the invite request and enables them again
		/// afterwards.
		/// </summary>
		private readonly FriendsSelectionBehavior _friendsSelectionBehavior;
		private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
		private readonly ISendFriendRequestFacade _friendRequestFacade;
		private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
		private readonly ISocialNetworkFriendsCommunicationService _bingoSocialNetworkCommunicationService;
		private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;
		private readonly IBsnFriendsEventProducer _bsnFriendsEventProducer;
		private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly INewFriendsCenterViewsFactory _newFriendsCenterViewsFactory;
		private readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
		private readonly AuthenticatedSession _authenticatedSession;
		private INewFriendsCenterAddFriendsView _view;
		/// <summary>
		/// Both are set by a successful search; _userModel is reset to null on a self-search or a
		/// failed search, while _userSearchId keeps the last successful id.
		/// </summary>
		private FriendsCenterUserModel _userModel;
		private string _userSearchId;

		public NewFriendsCenterAddFriendsController(Parameters parameters, GameSession session,
			InviteSettings inviteSettings, IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
			ITextCommunicator textCommunicator, IOverlayFactory overlayFactory, ILinkTrackerService linkTrackerService,
			Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
			ISendFriendRequestFacade friendRequestFacade, IInGameNotificationsFacade inGameNotificationsFacade,
			IDynamicConfig dynamicConfig, ISocialNetworkFriendsCommunicationService bingoSocialNetworkCommunicationService,
			IOpenFriendInventoryCommand openFriendInventoryCommand, IBsnFriendsEventProducer bsnFriendsEventProducer,
			IBingoSocialNetworkSettings bingoSocialNetworkSettings, IShowPopupCommand showPopupCommand,
			ICreateControllerCommand createControllerCommand, INewFriendsCenterViewsFactory newFriendsCenterViewsFactory,
			ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand, AuthenticatedSession authenticatedSession)
		{
			_parameters = parameters;
			_session = session;
			_inviteSettings = inviteSettings;
			_bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
			_textCommunicator = textCommunicator;
			_overlayFactory = overlayFactory;
			_linkTrackerService = linkTrackerService;
			_executionStrategyBuilderFactory = executionStrategyBuilderFactory;
			_friendRequestFacade = friendRequestFacade;
			_inGameNotificationsFacade = inGameNotificationsFacade;
			_bingoSocialNetworkCommunicationService = bingoSocialNetworkCommunicationService;
			_openFriendInventoryCommand = openFriendInventoryCommand;
			_bsnFriendsEventProducer = bsnFriendsEventProducer;
			_bingoSocialNetworkSettings = bingoSocialNetworkSettings;
			_showPopupCommand = showPopupCommand;
			_createControllerCommand = createControllerCommand;
			_newFriendsCenterViewsFactory = newFriendsCenterViewsFactory;
			_checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
			_authenticatedSession = authenticatedSession;

			// The limit comes from the "gift_center:select_limit" config key and is only passed on
			// to FriendsSelectionBehavior.
			var maxFriendSelectionLimit = dynamicConfig.Get<int>("gift_center:select_limit");
			_friendsSelectionBehavior = new FriendsSelectionBehavior(maxFriendSelectionLimit);
		}

		protected override void OnInitialize()
		{
			// The view must exist before SetupPopup and the child controller, since both write
			// into it.
			_view = _newFriendsCenterViewsFactory.CreateAddFriendsView();

			SetupPopup();

			var copyIdControllerParameters = new CopyBingoIdController.Parameters
			{
				ShowCurrentUserIdLabel = true,
				UserId = _session.UserProfile.UserId
			};
			// The child controller is added to this controller and placed in the view's
			// CopyIdPlaceholder, showing the current user's own id.
			_createControllerCommand.CreateAndAddController<CopyBingoIdController, CopyBingoIdController.Parameters>(
				this, copyIdControllerParameters, null, null, _view.CopyIdPlaceholder);
		}

		/// <summary>
		/// async void, so this method returns to its caller at the first await while the popup
		/// stays open.
		/// </summary>
		protected override async void OnStart()
		{
			_bingoSocialRelationsAnalytics.SendSearchFriendsTabIsShownImpression();
			_view.InviteClicked += OnInviteClicked;
			_view.OthersClicked += OnOthersClicked;
			_view.SearchClicked += OnSearchClicked;
			_view.ProfileButtonClicked += OnProfileClicked;
			_view.AddFriendButtonClicked += OnAddFriendClicked;
			_view.AcceptFriendshipButtonClicked += OnAcceptFriendshipButtonClicked;

			_bsnFriendsEventProducer.Triggered += OnFriendsEventTriggered;

			await _showPopupCommand.ShowPopupAsync<InviteFriendsPopupResult>(_view, ViewContext, StopToken,
				ShowingBehaviors.DefaultNoTapOutside);

			// The controller can be stopped while the popup is awaited, so it is cancelled instead
			// of completed in that case.
			if (IsControllerDead)
			{
				Cancel();
				return;
			}

			Complete(Unit.Nothing);
		}

		protected override void OnStop()
		{
			// If the view was never created there is nothing to unsubscribe from or dispose.
			if (_view == null)
			{
				return;
			}

			_view.InviteClicked -= OnInviteClicked;
			_view.OthersClicked -= OnOthersClicked;
			_view.SearchClicked -= OnSearchClicked;
			_view.ProfileButtonClicked -= OnProfileClicked;
			_view.AddFriendButtonClicked -= OnAddFriendClicked;
			_view.AcceptFriendshipButtonClicked -= OnAcceptFriendshipButtonClicked;

			_bsnFriendsEventProducer.Triggered -= OnFriendsEventTriggered;

			_view.Dispose();
		}

		/// <summary>
		/// Disposes the view when the field is not null, whether or not OnStop ran before.
		/// </summary>
		protected override void OnDispose()
		{
			_view.DisposeIfNotNull();
		}

		private async void OnInviteClicked()
		{
			_bingoSocialRelationsAnalytics.InviteFbFriendButtonClicked(BsnFriendsAnalyticsSource.InvitePopup);
			await InviteFriendsAsync();
		}

		private async void OnOthersClicked()
		{
			_bingoSocialRelationsAnalytics.InviteFriendButtonClicked(BsnFriendsAnalyticsSource.InvitePopup);
			string element;
			// The spinner overlay is disposed when the using block ends, so it covers only the
			// link request, including when that request throws.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				element = await _linkTrackerService.GetInviteFriendsLinkAsync(InviteChannelType.Other);
			}

			// The controller may have died while the link was fetched; the share sheet is then not
			// opened.
			if (IsControllerDead)
			{
				return;
			}

			// The message is the invite text, one space, then the tracked link, for example "Join
			// me!" and "link" give "Join me! link".
			_textCommunicator.SendOthers(_inviteSettings.PopupTitle, _inviteSettings.Subject,
				_inviteSettings.Text + " " + element);
			// With Facebook features disabled, the copy-invite-link component is animated after
			// sharing.
			if (_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
			{
				_view.CopyInviteLinkComponent.Animate();
			}
		}

		private async Task InviteFriendsAsync()
		{
			_friendsSelectionBehavior.DisableAllFriends();
			OperationResult<SendMessageResponse> operationResult;
			// View events are blocked and a child view context is kept open for the permission
			// check and the whole network call.
			using (_view.BlockEvents())
			using (var childViewContext = ViewContext.CreateChild())
			{
				var requestPermission = await _checkSocialNetworkPermissionCommand.RequestAsync(
					SocialNetworkPermission.FriendsFind,
					SocialNetworkPermissionRequestSource.Invite);

				// A denied permission or a dead controller ends the invite here, before any
				// request is sent.
				if (IsControllerDead || requestPermission == false)
				{
					return;
				}

				// The strategy retries after a connection-lost popup when offline, cancels on
				// social-network auth errors, turns InvitationAlreadyExists into a null result,
				// ignores AlreadyBsnFriend, closes the popup on PermissionMissing and shows a
				// MessageNotSent popup for other recoverable errors. The facade gets an empty
				// friend array with the IncentivizedInvites message type.
				operationResult = await _executionStrategyBuilderFactory()
					.ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, StopToken)
					.CancelIfSocialNetworkAuthException()
					.IgnoreIf<SocialNetworkException, SendMessageResponse>(null,
						(e) => e.ErrorType == SocialErrorType.InvitationAlreadyExists)
					.IgnoreIf<SocialNetworkException>(e => e.ErrorType == SocialErrorType.AlreadyBsnFriend)
					.ExecuteIf<SocialNetworkException>((ex) => OnNoPermissionErrorOccuredAsync(ex),
						e => e.ErrorType == SocialErrorType.PermissionMissing)
					.ShowErrorPopupIfRecoverableException(Errors.MessageNotSent, childViewContext, StopToken)
					.Build<SendMessageResponse>()
					.ExecuteAsync(
						() => _friendRequestFacade.InviteFriendsAsync(new FriendViewModel[0],
							MessageType.IncentivizedInvites), StopToken);
			}

			_friendsSelectionBehavior.EnableAllFriends();

			// A null result comes from ignored errors, so only a completed call with a response is
			// counted.
			if (operationResult.IsCompleted && operationResult.Result != null)
			{
				// Counts only commands marked IsOk: three commands with two OK give 2, and the
				// notification shows 2; zero OK commands show no notification.
				int sentInvitesAmount = operationResult.Result.commands.Count(c => c.IsOk);

				if (sentInvitesAmount > 0)
				{
					_inGameNotificationsFacade.ShowInviteFriendNotification(sentInvitesAmount);
				}
			}
		}

		private Task OnNoPermissionErrorOccuredAsync(SocialNetworkException ex)
		{
			// Reached from the execution strategy on PermissionMissing; closes the popup with the
			// NoPermissionsErrorOccurred result.
			ClosePopup(InviteFriendsPopupResult.NoPermissionsErrorOccurred);
			return TaskUtils.CompletedTask;
		}

		private void ClosePopup(InviteFriendsPopupResult result)
		{
			_view.DoClose(result);
		}

		private void SetupPopup()
		{
			// The credits amount on the invite tab is set only when the session has an invite
			// reward.
			if (_session.HasInviteReward)
			{
				_view.SetCreditsAmountOnInviteTab(_session.InviteReward);
			}

			// Branch order decides the layout: disabled Facebook features win over everything,
			// then a non-Facebook platform gets the guest layout, then native-invite support with
			// invites enabled shows both buttons, and any other case shows the invite button
			// alone.
			if (_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
			{
				_view.ShowWebLayout();
			}
			else if (_authenticatedSession.Platform != Platform.Facebook)
			{
				_view.ShowGuestLayout();
			}
			else if (_authenticatedSession.SupportsNativeInvites && _inviteSettings.Enabled)
			{
				_view.ShowInviteAndOthersButtons();
			}
			else
			{
				_view.ShowInviteButton();
			}

			_view.NavigationComponent.SetupNavigationButtons(_parameters.IsStandalone);
		}

		private async void OnSearchClicked()
		{
			// The search text is trimmed first, so "  123 " is compared and sent as "123".
			var userSearchId = _view.GetSearchTabText().Trim();
			// The trimmed id is written back to the view before any check.
			_view.SetIdSearch(userSearchId);

			// Not able to send invitation or accept to itself so we do not do a server request.
			if (userSearchId == _session.UserProfile.UserId)
			{
				_view.SetUserFoundHimself();
				_userModel = null;
				return;
			}

			using (var childViewContext = ViewContext.CreateChild())
			{
				var userDataResult = await _bingoSocialNetworkCommunicationService.GetUserDataAsync(userSearchId, "Search",
					childViewContext, StopToken);

				// A cancelled request and a missing user both lead to the not-found state and
				// clear the stored model.
				if (userDataResult.IsCancelled || userDataResult.Result == null)
				{
					_view.SetUserNotFound();
					_userModel = null;
					return;
				}

				_userSearchId = userSearchId;
				_userModel = userDataResult.Result;
				// The second argument is true only when Facebook features are enabled and the
				// only-internal-friends feature is not active.
				_view.SetUserFound(_userModel,
					!_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled
					&& !_bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive);
			}
		}

		private async void OnAddFriendClicked()
		{
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			using (var childContext = ViewContext.CreateChild())
			{
				// Uses the id from the last successful search; the returned result is not read
				// here.
				await _bingoSocialNetworkCommunicationService.CreateInvitationAsync(_userSearchId, "Search", childContext, StopToken);
			}
		}

		private async void OnAcceptFriendshipButtonClicked()
		{
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			using (var childContext = ViewContext.CreateChild())
			{
				// Same flow as adding a friend, but accepts a pending invitation from the searched
				// user.
				await _bingoSocialNetworkCommunicationService.AcceptInvitationAsync(_userSearchId, "Search", childContext, StopToken);
			}
		}

		private async void OnProfileClicked()
		{
			// Does nothing until a search has found a user.
			if (_userModel != null)
			{
				_bingoSocialRelationsAnalytics.OpenUserProfileButtonClicked(BsnFriendsAnalyticsSource.InvitePopup);
				// Name, avatar and friend state come from the found user, while the frame id comes
				// from the current session's inventory.
				var userModel = new UserModel(_userModel.Profile.UserName, _userSearchId, _userModel.Profile.Avatar,
					_session.UserInventory.FrameId, _userModel.Relations.IsBsnFriend);
				using (var childContext = ViewContext.CreateChild())
				{
					await _openFriendInventoryCommand.ExecuteAsync(this, InventoryTab.UserInfo, userModel, childContext);
				}
			}
		}

		private void OnFriendsEventTriggered(BsnFriendsEventType eventType, string userId)
		{
			// Events for any other user, or with no user found, leave the view unchanged.
			if (_userModel == null || _userModel.Profile.UserId != userId)
			{
				return;
			}

			switch (eventType)
			{
				case BsnFriendsEventType.Added:
					_view.SetFriendLayout();
					break;

				case BsnFriendsEventType.InvitationPending:
					_view.SetPendingInvitationLayout();
					break;

				case BsnFriendsEventType.InvitationSent:
					_view.SetInvitationSentLayout();
					break;

				// Unfriended and InvitationDeclined both return to the non-friend layout; event
				// types not listed here change nothing.
				case BsnFriendsEventType.Unfriended:
				case BsnFriendsEventType.InvitationDeclined:
					_view.SetNoneFriendLayout();
					break;
			}
		}
	}
}
