/*
 * Runs the daily-gifts tab of the gift center inbox. It builds and wires a content view, fills it
 * from the GiftCenterResponse passed to UpdateData, and turns the view's request, claim and
 * claim-all events into server calls. Claims take GiftCenterService.Semaphore and run through an
 * execution strategy built in OnStart. On success the controller updates its cached gift
 * dictionary, refreshes the claim-all button, shows warning popups and then plays collect
 * animations one after another. UpdateData cancels any animation sequence still in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Assets;
using BB.Commands;
using BB.Execution;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter.Communication;
using BB.Features.GiftCenter.Events;
using BB.Features.GiftCenter.Utils;
using BB.Features.GiftCenter.Views;
using BB.Features.InGameNotifications;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Utils;
using XLog;

namespace BB.Features.GiftCenter.InboxGifts
{
	public class DailyGiftsInboxController : ItemsInboxControllerBase
	{
		public override bool HasFastInitialization
		{
			get
			{
				return true;
			}
		}

		public DailyGiftsInboxController(IThreadGuard threadGuard, ItemsInboxControllerBase.Parameters parameters, IGiftCenterSettings giftCenterSettings, IInGameNotificationsFacade inGameNotificationsFacade, IShowPopupCommand showPopupCommand, IRewardsManager rewardsManager, Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory, IInboxErrorHandlerCommand inboxErrorHandlerCommand, ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand, IUiFactory uiFactory) : base(parameters)
		{
			_threadGuard = threadGuard;
			_giftCenterSettings = giftCenterSettings;
			_inGameNotificationsFacade = inGameNotificationsFacade;
			_showPopupCommand = showPopupCommand;
			_rewardsManager = rewardsManager;
			_executionStrategyBuilderFactory = executionStrategyBuilderFactory;
			_inboxErrorHandlerCommand = inboxErrorHandlerCommand;
			_triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
			_uiFactory = uiFactory;
		}

		protected override void OnInitialize()
		{
		}

		/// <summary>
		/// The content view is created only on the first start and reused after later restarts.
		/// Handlers are attached on every start and detached in OnStop, so they never stack up.
		/// </summary>
		protected override void OnStart()
		{
			if (_inboxContentView == null)
			{
				_inboxContentView = _uiFactory.Create<IInboxContentView>(true);
				_inboxContentView.WithAnimationLayer(InboxView.AnimationLayer);
				InboxView.SetContentView(_inboxContentView);
			}
			GiftCenterService.UpdateTimer += UpdateTimer;
			_inboxContentView.RequestReward += OnRequestReward;
			_inboxContentView.Claim += OnClaimReward;
			_inboxContentView.ClaimAll += OnClaimAllRewards;
			// The strategy is rebuilt on each start because it captures the current StopToken.
			// Errors with code 8003 go to the inbox error handler instead of the generic
			// recoverable-error popup.
			_acceptGiftExecutionStrategy = _executionStrategyBuilderFactory().ShowConnectionLostPopupAndRetryIfNoInternet(base.ViewContext, base.StopToken).ExecuteIf(delegate(ApiResponseException e)
			{
				int errorCode = (int)e.ErrorCode;
				return _inboxErrorHandlerCommand.HandleAsync(this, errorCode);
			}, (ApiResponseException exception) => exception.ErrorCode == 8003L).ShowErrorPopupIfRecoverableException(Errors.GiftCenterAcceptMessagesError, base.ViewContext, base.StopToken).Build<AcceptDailyGiftsResponse>();
		}

		protected override void OnStop()
		{
			_inboxContentView.RequestReward -= OnRequestReward;
			_inboxContentView.Claim -= OnClaimReward;
			_inboxContentView.ClaimAll -= OnClaimAllRewards;
			GiftCenterService.UpdateTimer -= UpdateTimer;
		}

		protected override void OnDispose()
		{
		}

		/// <summary>
		/// Must run on the Unity main thread. It cancels pending collect animations and hides all
		/// gifts before replacing the cached state, so a claim sequence that is still running
		/// cannot draw over fresh data.
		/// </summary>
		public void UpdateData(GiftCenterResponse giftCenterResponse)
		{
			_threadGuard.EnsureThread(ThreadGuard.ThreadType.UNITY_MAIN_THREAD, "");
			_animationCancellationTokenSource.Cancel();
			_inboxContentView.HideGifts();
			_dailyGifts = giftCenterResponse.dailyGifts;
			_packLimits = giftCenterResponse.packLimits;
			// Pack limits are applied before the gifts reach the view, so the view sees the
			// updated AmountPerGift values.
			RebuildDto(_packLimits, _dailyGifts);
			foreach (KeyValuePair<RewardType, GiftDto> keyValuePair in giftCenterResponse.dailyGifts)
			{
				RewardType key = keyValuePair.Key;
				GiftDto value = keyValuePair.Value;
				_inboxContentView.UpdateGiftState(key, value);
				_inboxContentView.ShowGifts(key, value);
			}
			_inboxContentView.UpdateHeader(giftCenterResponse.refreshMessage.text, giftCenterResponse.refreshMessage.regularHours, giftCenterResponse.refreshMessage.boostedHours);
			UpdateClaimAllState();
			// Releases the giftbox content lock that Loading dispatches while a claim is in
			// flight.
			DispatchBubblingEvent(UnlockGiftboxContentEvent.Default);
		}

		/// <summary>
		/// Claim-all is enabled when at least one gift is unlocked (unlockTime 0) and has unclaimed
		/// items. For example, {A: unlockTime 0, unclaimed 2; B: unlockTime 5000} enables it
		/// because of A.
		/// </summary>
		private void UpdateClaimAllState()
		{
			bool enabled = false;
			foreach (GiftDto giftDto in _dailyGifts.Values)
			{
				enabled |= (giftDto.unlockTime == 0L && giftDto.unclaimed > 0);
			}
			_inboxContentView.ClaimAllEnabled(enabled);
		}

		private void OnClaimAllRewards(RewardType[] sendBackRewards)
		{
			DailyGiftsInboxController.Log.Info("Accept all gifts", null);
			// The sent-back reward types are passed straight to the server; the loading handle
			// covers every gift slot.
			this.ClaimGifts(() => GiftCenterService.AcceptAllDailyGiftsAsync(sendBackRewards), _inboxContentView.LoadingAll());
		}

		private void OnClaimReward(RewardType rewardType, bool sendBack)
		{
			DailyGiftsInboxController.Log.Info(string.Format("Accept {0} gift", rewardType), null);
			this.ClaimGifts(() => GiftCenterService.AcceptDailyGiftsAsync(rewardType, sendBack), _inboxContentView.Loading(rewardType));
		}

		/// <summary>
		/// Runs as async void, so it is fire-and-forget from view events. The semaphore serializes
		/// this claim with other GiftCenterService work, and Loading locks the giftbox content
		/// until the outer using ends. The per-gift loading handle is released before the
		/// animations play.
		/// </summary>
		private async void ClaimGifts(Func<Task<AcceptDailyGiftsResponse>> request, IDisposable loading)
		{
			using (await GiftCenterService.Semaphore.WaitAsyncExAsync())
			{
				using (Loading())
				{
					// Animations are only collected here and start after the popups, in
					// ShowCollectAnimationAsync.
					List<Func<Task>> animations = new List<Func<Task>>(3);
					using (loading)
					{
						Core.OperationResult<AcceptDailyGiftsResponse> operationResult = await this._acceptGiftExecutionStrategy.ExecuteAsync(() => this.AcceptDailyGiftsAsync(request), base.StopToken);
						AcceptDailyGiftsResponse response;
						if (!operationResult.IsCompleted)
						{
							// When the request did not complete, the service is asked to refresh,
							// and that fresh data arrives through UpdateData. The using blocks
							// still release the locks on this early return.
							GiftCenterService.Update();
							return;
						}
						response = operationResult.Result;
						RebuildDto(_packLimits, response.dailyGifts);
						foreach (var keyValuePair in response.dailyGifts)
						{
							RewardType rewardType = keyValuePair.Key;
							GiftDto gift = keyValuePair.Value;
							int limitCodesCount = response.CountErrorsByType(rewardType, GiftCenterStatusCodes.MaxInventory);
							_inboxContentView.UpdateGiftState(rewardType, gift);
							GiftDto previousGift;
							// The previous gift is checked before the cache is overwritten below.
							// Only a gift that was already unlocked (unlockTime <= 0) gets a
							// collect animation, after which its slot is shown again.
							if (_dailyGifts.TryGetValue(rewardType, out previousGift) && previousGift.unlockTime <= 0L)
							{
								animations.Add(() => this._inboxContentView.CollectRewardAsync(rewardType, gift, limitCodesCount).ContinueWith(delegate(Task _)
								{
									this._inboxContentView.ShowGifts(rewardType, gift);
								}, TaskContinuationOptions.ExecuteSynchronously));
							}
							_dailyGifts[rewardType] = gift;
						}
						UpdateClaimAllState();
						if (response.messagesSentCount > 0)
						{
							_inGameNotificationsFacade.ShowSendBackNotification(response.messagesSentCount);
						}
						// The controller may have stopped while awaiting the server, so no popups
						// are shown for a dead controller.
						if (!base.IsControllerAlive)
						{
							return;
						}
						await HandleAcceptWarningsAsync(response);
					}
					if (!base.IsControllerAlive)
					{
						return;
					}
					await this.ShowCollectAnimationAsync(animations);
					return;
				}
			}
		}

		/// <summary>
		/// Wraps the request so the rewards manager claims each reward type in the response inside
		/// the strategy. This happens once per successful attempt.
		/// </summary>
		private async Task<AcceptDailyGiftsResponse> AcceptDailyGiftsAsync(Func<Task<AcceptDailyGiftsResponse>> request)
		{
			AcceptDailyGiftsResponse response = await request();
			foreach (RewardType rewardType in response.dailyGifts.Keys)
			{
				_rewardsManager.ClaimAll(rewardType);
			}
			return response;
		}

		/// <summary>
		/// Popups are awaited one after another. The slot-spins inventory popup is checked even
		/// when response.errors is null.
		/// </summary>
		private async Task HandleAcceptWarningsAsync(AcceptDailyGiftsResponse response)
		{
			if (response.CountErrorsByType(RewardType.SlotSpins, GiftCenterStatusCodes.MaxInventory) > 0)
			{
				await this._showPopupCommand.CreateAndShowPopupAsync<IGiftLimitPopup, Unit>(this, delegate(IGiftLimitPopup popup)
				{
					popup.WithMaxInventory(RewardType.SlotSpins, FreeSpinsInventoryLimit);
				}, null, null, default(CancellationToken));
			}
			if (response.errors != null)
			{
				foreach (KeyValuePair<RewardType, GiftErrorDto[]> responseError in response.errors)
				{
					if (response.CountErrorsByType(responseError.Key, GiftCenterStatusCodes.LimitExceeded) > 0)
					{
						// The limit popup is shown only if the gift has a future unlock time,
						// which is passed to the popup as the next available date.
						GiftDto gift = response.dailyGifts.GetWithDefault(responseError.Key, null);
						if (gift != null && gift.unlockTime > 0L)
						{
							await this._showPopupCommand.CreateAndShowPopupAsync<IGiftLimitPopup, Unit>(this, delegate(IGiftLimitPopup popup)
							{
								popup.WithLimitExceeded(responseError.Key, gift.unlockTime.ToDateTime());
							}, null, null, default(CancellationToken));
						}
					}
				}
				// Errors left unhandled after the specific popups fall back to the generic
				// accept-failed handler.
				if (response.AnyUnhandledErrors())
				{
					await this._inboxErrorHandlerCommand.HandleAsync(this, Errors.GiftCenterAcceptMessagesFailed, null);
				}
			}
		}

		/// <summary>
		/// Starts each animation after a GameTimer wait of 400 on the view's frame pulse, except
		/// the first, which starts at once. Three animations therefore start at 0, 400 and 800. The
		/// method then awaits all of them together.
		/// </summary>
		private async Task ShowCollectAnimationAsync(List<Func<Task>> animationFactories)
		{
			CancellationToken animationToken = this._animationCancellationTokenSource.Token;
			List<Task> animations = new List<Task>(animationFactories.Count);
			int index = 0;
			while (index < animationFactories.Count)
			{
				if (index > 0)
				{
					try
					{
						using (CancellationTokenSource tokenSource = CancellationTokenSource.CreateLinkedTokenSource(new CancellationToken[]
						{
							base.StopToken,
							animationToken
						}))
						{
							// The wait stops on either the controller stop token or the animation
							// token; the cancellation is swallowed and then checked just below.
							await GameTimer.Wait(400, this._inboxContentView.Content.GetFramePulse(), tokenSource.Token, false);
						}
					}
					catch (OperationCanceledException)
					{
					}
				}
				// After a stop or a cancellation from UpdateData, the remaining animations are
				// never started, and the ones already running are not awaited.
				if (!base.IsControllerAlive || animationToken.IsCancellationRequested)
				{
					return;
				}
				Task task = animationFactories[index]();
				animations.Add(task);
				index++;
			}
			await Task.WhenAll(animations);
		}

		/// <summary>
		/// When sending is supported, a bubbling event switches to the request tab for this reward.
		/// Otherwise the player is sent through the social-login trigger.
		/// </summary>
		private async void OnRequestReward(RewardType reward)
		{
			if (this._giftCenterSettings.SupportsSendGifts)
			{
				DispatchBubblingEvent(new ToSendRequestTabEvent(MessageType.Request, reward));
			}
			else
			{
				await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.SendGiftFacebookLogin, LoginSource.InboxGifts);
			}
		}

		private void UpdateTimer(TimeSpan timeSpan, RewardType rewardType)
		{
			_inboxContentView.UpdateTimer(rewardType, timeSpan);
		}

		/// <summary>
		/// Dispatches the lock event now and returns a handle whose disposal dispatches the
		/// matching unlock.
		/// </summary>
		private IDisposable Loading()
		{
			base.DispatchBubblingEvent(LockGiftboxContentEvent.Default);
			return new DisposableSource(delegate()
			{
				DispatchBubblingEvent(UnlockGiftboxContentEvent.Default);
			});
		}

		/// <summary>
		/// Copies each pack limit's amountPerGift onto the gift of the same reward type, changing
		/// the dictionary's objects in place. A null limits array does nothing, and limits with no
		/// matching gift are ignored.
		/// </summary>
		private static void RebuildDto(PackLimitDto[] limits, Dictionary<RewardType, GiftDto> dailyGifts)
		{
			if (limits != null)
			{
				foreach (PackLimitDto packLimitDto in limits)
				{
					GiftDto giftDto;
					if (dailyGifts.TryGetValue(packLimitDto.rewardTypeId, out giftDto))
					{
						giftDto.AmountPerGift = packLimitDto.amountPerGift;
					}
				}
			}
		}

		private static readonly Logger Log = XLog.LogManager.Default.GetLogger("DailyGiftsInboxController", null);

		/// <summary>
		/// Maximum shown in the slot-spins max-inventory popup.
		/// </summary>
		private const int FreeSpinsInventoryLimit = 100;

		private readonly RepeatableCancellationTokenSource _animationCancellationTokenSource = new RepeatableCancellationTokenSource();

		private readonly IThreadGuard _threadGuard;

		private readonly IGiftCenterSettings _giftCenterSettings;

		private readonly IInGameNotificationsFacade _inGameNotificationsFacade;

		private readonly IShowPopupCommand _showPopupCommand;

		private readonly IRewardsManager _rewardsManager;

		private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

		private readonly IInboxErrorHandlerCommand _inboxErrorHandlerCommand;

		private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;

		private readonly IUiFactory _uiFactory;

		private IInboxContentView _inboxContentView;

		/// <summary>
		/// Last known gift state per reward type: replaced by UpdateData and updated entry by entry
		/// after each claim.
		/// </summary>
		private Dictionary<RewardType, GiftDto> _dailyGifts;

		private IExecutionStrategy<AcceptDailyGiftsResponse> _acceptGiftExecutionStrategy;

		/// <summary>
		/// Kept from the last UpdateData so claim responses get the same per-gift amounts.
		/// </summary>
		private PackLimitDto[] _packLimits;
	}
}
