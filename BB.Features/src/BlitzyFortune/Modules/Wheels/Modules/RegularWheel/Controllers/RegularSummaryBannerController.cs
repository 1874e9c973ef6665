/*
 * Runs the summary banner for the regular wheel. It lists the won wedges, tracks whether the elite
 * wheel is unlocked, and sends collect, info and join-elite clicks to their handlers. On collect,
 * the base class's result reaches ShowRewardsAnimationAsync, which creates fly-item views and
 * registers reward animations with the wheel animator. Each reward is claimed inside the animation
 * scope, and it is also claimed when view creation is cancelled, so a cancellation skips only the
 * animation. OnInitialize must run before OnStart, because it creates BannerView and the fly-items
 * config that every later step uses.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Animations;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Subscriptions.Elite;
using BB.Features.Subscriptions.Elite.Commands;
using BB.UnitOfWork;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Controllers
{
	internal class RegularSummaryBannerController : SummaryBannerControllerBase<Views.IRegularSummaryBannerView>
	{
		private readonly IBlitzyFortuneEliteStateHolder _eliteStateHolder;
		private readonly IRegularWheelAnimator _regularWheelAnimator;
		private readonly IRewardsManager _rewardsManager;
		private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IShowEliteBenefitsCommand _showEliteBenefitsCommand;
		private readonly BlitzyFortuneEventAggregator _eventAggregator;
		private readonly IWheelsViewFactory _wheelsViewFactory;
		private readonly IFlyItemsViewFactory _flyItemsViewFactory;
		private readonly IBlitzyFortuneAnalytics _blitzyFortuneAnalytics;
		private FlyItemsConfig _flyItemsConfig;
		/// <summary>
		/// Holds the source of the most recent unlock-elite impression, so that a later join click
		/// is reported under the same source; it starts as the summary banner source.
		/// </summary>
		private EliteSubscriptionSource _unlockEliteInstrumentationSource = EliteSubscriptionSource.BlitzyFortuneSummaryBanner;

		public RegularSummaryBannerController(
			SummaryBannerControllerParameters parameters,
			IWheelsViewFactory wheelsViewFactory,
			IBlitzyFortuneEliteStateHolder eliteStateHolder,
			IBlitzyFortuneCommunicationService communicationService,
			IRegularWheelAnimator regularWheelAnimator,
			IRewardsManager rewardsManager,
			ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
			IOverlayFactory overlayFactory,
			IShowEliteBenefitsCommand showEliteBenefitsCommand,
			BlitzyFortuneEventAggregator eventAggregator,
			IFlyItemsViewFactory flyItemsViewFactory,
			IBlitzyFortuneAnalytics blitzyFortuneAnalytics)
			: base(parameters, communicationService, rewardsManager)
		{
			_eliteStateHolder = eliteStateHolder;
			_regularWheelAnimator = regularWheelAnimator;
			_rewardsManager = rewardsManager;
			_triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
			_overlayFactory = overlayFactory;
			_showEliteBenefitsCommand = showEliteBenefitsCommand;
			_eventAggregator = eventAggregator;
			_wheelsViewFactory = wheelsViewFactory;
			_flyItemsViewFactory = flyItemsViewFactory;
			_blitzyFortuneAnalytics = blitzyFortuneAnalytics;
		}

		protected override void OnInitialize()
		{
			BannerView = _wheelsViewFactory.CreateRegularSummaryBanner(WonWedges, _eliteStateHolder.IsEliteWheelUnlocked);
			_flyItemsConfig = _flyItemsViewFactory.CreateFlyItemsConfig();

			// While the elite wheel is locked, the banner hands two actions to the animator: the
			// lock opening and the banner's elite-reward unlock. Their priorities tell the
			// animator how to order them.
			if (!_eliteStateHolder.IsEliteWheelUnlocked)
			{
				_regularWheelAnimator.RegisterEliteUnlockAnimation(BannerView.GetOpenAndHideLockAction(), UnlockEliteWheelAnimationsPriority.OpenLockAnimation);
				_regularWheelAnimator.RegisterEliteUnlockAnimation(BannerView.GetUnlockEliteRewardAction(), UnlockEliteWheelAnimationsPriority.UnlockSummaryBannerAnimation);
			}
		}

		protected override void OnStart()
		{
			// Moves the banner content to the top of the view context; OnStop disposes the
			// returned handle to undo this.
			BannerSwappedParentDisposable = AddBannerToTheTopOfViewContext(BannerView.Content);

			BannerView.CollectButtonClicked += OnCollectButtonClicked;
			BannerView.InfoButtonClicked += OnInfoButtonClicked;
			BannerView.JoinEliteButtonClicked += OnJoinEliteButtonClicked;
			BannerView.ShowBanner();

			if (!_eliteStateHolder.IsEliteWheelUnlocked)
			{
				// The high-prize incentive tooltip appears only when the elite wheel is locked and
				// at least one won wedge is a top wedge of the outer wheel.
				if (WonWedges.Any(x => x.WheelType == WheelType.Outer && x.IsTopWedge))
				{
					BannerView.ShowTopRewardsEliteTooltip();
					SendUnlockEliteImpression(EliteSubscriptionSource.BlitzyFortuneHighPrizeCollectIncentive);
				}
			}
		}

		protected override void OnStop()
		{
			// Detaches exactly the three handlers attached in OnStart, so a restarted banner does
			// not fire each click twice.
			BannerView.CollectButtonClicked -= OnCollectButtonClicked;
			BannerView.InfoButtonClicked -= OnInfoButtonClicked;
			BannerView.JoinEliteButtonClicked -= OnJoinEliteButtonClicked;

			BannerSwappedParentDisposable.Dispose();
			Canvas.RemoveChild(BannerView.Content);
		}

		protected override void OnDispose()
		{
			BannerView.Dispose();
		}

		protected override Task ShowRewardsAnimationAsync(CollectResultModel model)
		{
			// A null elite reward means only the regular reward needs a fly animation; otherwise
			// both rewards are animated together.
			if (model.EliteWheelReward is null)
			{
				return ShowAnimationWithoutEliteRewardAsync(model);
			}

			return ShowAnimationWithEliteRewardAsync(model);
		}

		private void SendUnlockEliteImpression(EliteSubscriptionSource source)
		{
			// Storing the source here lets SendUnlockEliteClicked attribute the click to whichever
			// tooltip was shown last.
			_unlockEliteInstrumentationSource = source;
			_blitzyFortuneAnalytics.SendUnlockEliteImpression(source);
		}

		private void SendUnlockEliteClicked()
		{
			_blitzyFortuneAnalytics.SendUnlockEliteClicked(_unlockEliteInstrumentationSource);
		}

		/// <summary>
		/// The async void event handler awaits the base collect. It raises the golden-wheel event
		/// only when the collect finished, the controller is still alive and the result carries a
		/// golden wheel. Complete runs in every case.
		/// </summary>
		private async void OnCollectButtonClicked()
		{
			var result = await CollectAndHideAsync();

			if (result.IsCompleted && IsControllerAlive && result.Result.Wheels.HasGoldenWheel)
			{
				_eventAggregator.GoldenWheelReceived.Raise(new WheelReceivedEvent(result.Result.Wheels.GoldenWheel));
			}

			Complete(Unit.Nothing);
		}

		private async void OnInfoButtonClicked()
		{
			if (_eliteStateHolder.IsEliteWheelUnlocked)
			{
				// The child context lives only while the benefits command runs and is disposed
				// when the command returns.
				using (var eliteBenefitsContext = ViewContext.CreateChild())
				{
					await _showEliteBenefitsCommand.ExecuteAsync(this, eliteBenefitsContext, EliteSubscriptionSource.BlitzyFortuneSummaryBanner, StopToken);
				}

				return;
			}

			// With the elite wheel locked, the info button shows the join tooltip instead of the
			// benefits screen and logs an impression under the summary banner source.
			BannerView.ShowJoinEliteTooltip();
			SendUnlockEliteImpression(EliteSubscriptionSource.BlitzyFortuneSummaryBanner);
		}

		private async void OnJoinEliteButtonClicked()
		{
			// Once the elite wheel is unlocked, the join button does nothing, and no click is
			// logged.
			if (_eliteStateHolder.IsEliteWheelUnlocked)
			{
				return;
			}

			SendUnlockEliteClicked();

			// The invisible overlay stays shown until the triggering command's task completes,
			// then the using block hides it.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
			{
				await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(
					this,
					PredefinedTriggeringParams.JoinElite,
					LoginSource.DailyBonusWheel);
			}
		}

		private async Task ShowAnimationWithoutEliteRewardAsync(CollectResultModel model)
		{
			var regularRewardViewOperation = await _flyItemsViewFactory
				.CreateFlyItemViewAsync(model.RegularWheelReward, StopToken)
				.ThenDisposeResultIfCancelledAsync(StopToken);

			// If creating the view is cancelled, the reward is still claimed, so stopping the
			// controller never loses it.
			if (regularRewardViewOperation.IsCancelled)
			{
				ClaimRewards(model.RegularWheelReward.Id);
				return;
			}

			var regularRewardView = regularRewardViewOperation.Result;
			using (await _regularWheelAnimator.RegisterRegularRewardAnimationAsync(
					model.RegularWheelReward.Type,
					regularRewardView,
					_flyItemsConfig,
					BannerView,
					StopToken))
			{
				// The claim happens after the animation has been registered and before its result
				// is awaited. The animator waits only while the controller is alive, and the
				// registration is disposed either way.
				ClaimRewards(model.RegularWheelReward.Id);

				if (IsControllerAlive)
				{
					await _regularWheelAnimator.GetVisitorAnimationResultAsync(model.RegularWheelReward.Type);
				}
			}
		}

		private async Task ShowAnimationWithEliteRewardAsync(CollectResultModel model)
		{
			// Creates both fly-item views as one operation; on cancellation both rewards are
			// claimed without animation.
			var regularAndEliteViewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(
				() => _flyItemsViewFactory.CreateFlyItemViewAsync(model.RegularWheelReward, StopToken),
				() => _flyItemsViewFactory.CreateFlyItemViewAsync(model.EliteWheelReward, StopToken),
				StopToken);

			if (regularAndEliteViewsOperation.IsCancelled)
			{
				ClaimRewards(model.RegularWheelReward.Id, model.EliteWheelReward.Id);
				return;
			}

			var (regularRewardView, eliteRewardView) = regularAndEliteViewsOperation.Result;

			// Rewards of equal type share one animation target, so they need the separate handling
			// below. Different types can animate side by side.
			if (model.RegularWheelReward.Type == model.EliteWheelReward.Type)
			{
				await ShowEliteAnimationForRewardsWithTheSameTypeAsync(model, regularRewardView, eliteRewardView);
			}
			else
			{
				await ShowEliteAnimationForRewardsWithDifferentTypeAsync(model, regularRewardView, eliteRewardView);
			}
		}

		private async Task ShowEliteAnimationForRewardsWithDifferentTypeAsync(CollectResultModel model, IFlyItemView regularRewardView, IFlyItemView eliteRewardView)
		{
			// The nested registrations are disposed in reverse order, elite first. Both rewards
			// are claimed together, then the method waits for both type animations, and StopToken
			// can end that wait early.
			using (await _regularWheelAnimator.RegisterRegularRewardAnimationAsync(model.RegularWheelReward.Type, regularRewardView, _flyItemsConfig, BannerView, StopToken))
			{
				using (await _regularWheelAnimator.RegisterDelayedEliteRewardAnimationAsync(model.EliteWheelReward.Type, eliteRewardView, _flyItemsConfig, BannerView, StopToken))
				{
					ClaimRewards(model.RegularWheelReward.Id, model.EliteWheelReward.Id);

					await Task
						.WhenAll(
							_regularWheelAnimator.GetVisitorAnimationResultAsync(model.RegularWheelReward.Type),
							_regularWheelAnimator.GetVisitorAnimationResultAsync(model.EliteWheelReward.Type))
						.WithFastCancellationSafe(StopToken);
				}
			}
		}

		private Task ShowEliteAnimationForRewardsWithTheSameTypeAsync(CollectResultModel model, IFlyItemView regularRewardView, IFlyItemView eliteRewardView)
		{
			var rewardType = model.RegularWheelReward.Type;

			// For coins and credits both views fly in one combined animation. Other equal types
			// play one after another.
			if (rewardType.In(RewardType.Coins, RewardType.Credits))
			{
				return ShowCombinedAnimationForRewardsWithTheSameTypeAsync(rewardType, regularRewardView, eliteRewardView);
			}

			return ShowSplitAnimationForRewardsWithTheSameTypeAsync(model, regularRewardView, eliteRewardView);
		}

		private async Task ShowCombinedAnimationForRewardsWithTheSameTypeAsync(RewardType rewardType, IFlyItemView regularRewardView, IFlyItemView eliteRewardView)
		{
			using (await _regularWheelAnimator.RegisterCombinedRewardsAnimationAsync(
					rewardType,
					regularRewardView,
					eliteRewardView,
					_flyItemsConfig,
					BannerView,
					StopToken))
			{
				// Claims every pending daily-wheel reward of this type in one call, rather than by
				// id. The collected notification is dispatched per type.
				_rewardsManager.ClaimAll(RewardEvent.DailyWheel, rewardType, RewardCollectedDispatchingMode.ForType);
				await _regularWheelAnimator.GetVisitorAnimationResultAsync(rewardType);
			}
		}

		/// <summary>
		/// Plays the regular reward first and then the elite reward of the same type, each with its
		/// own registration and claim.
		/// </summary>
		private async Task ShowSplitAnimationForRewardsWithTheSameTypeAsync(CollectResultModel model, IFlyItemView regularRewardView, IFlyItemView eliteRewardView)
		{
			var rewardType = model.RegularWheelReward.Type;
			using (await _regularWheelAnimator.RegisterRegularRewardAnimationAsync(rewardType, regularRewardView, _flyItemsConfig, BannerView, StopToken))
			{
				ClaimRewards(model.RegularWheelReward.Id);

				if (IsControllerAlive)
				{
					await _regularWheelAnimator.GetVisitorAnimationResultAsync(rewardType);
				}
			}

			// If the controller died during the regular animation, the elite reward is claimed
			// without an animation, so it is not lost.
			if (IsControllerDead)
			{
				ClaimRewards(model.EliteWheelReward.Id);
				return;
			}

			using (await _regularWheelAnimator.RegisterEliteRewardAnimationAsync(rewardType, eliteRewardView, _flyItemsConfig, BannerView, StopToken))
			{
				ClaimRewards(model.EliteWheelReward.Id);

				if (IsControllerAlive)
				{
					await _regularWheelAnimator.GetVisitorAnimationResultAsync(rewardType);
				}
			}
		}
	}
}
