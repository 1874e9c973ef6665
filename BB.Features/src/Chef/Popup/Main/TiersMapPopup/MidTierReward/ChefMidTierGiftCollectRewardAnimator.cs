/*
 * Runs the collect sequence for one mid-tier gift on the tiers map. Setup stores the gift view,
 * collect overlay, reward, tier and last-reward flag, and every other method reads those fields,
 * so Setup has to come first. StartCollectAsync lifts the gift node into the overlay and reveals
 * the reward, WaitForPopupResultAsync waits for the player's choice, CollectAsync plays the
 * collect step, and EndCollectAsync flies the gift back and fades the overlay out. Each phase
 * picks its state and sound names by reward kind, and credit rewards register a fly-credits
 * animation with the shared credits animator.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using ContentSystem;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
	internal class ChefMidTierGiftCollectRewardAnimator : IChefMidTierGiftCollectRewardAnimator
	{
		public ChefMidTierGiftCollectRewardAnimator(
			ChefSession userSession,
			IChefCollectCreditsAnimator chefCollectCreditsAnimator,
			Func<ChefFlyCreditsAnimationComponentConfig, IChefFlyCreditsAnimationComponent> flyCreditsAnimationComponentFactory,
			IFlyPantryPassBadgeAnimator flyPantryPassBadgeAnimator,
			IChefResourcesPathResolver chefResourcesPathResolver,
			IChefTutorialStepsHolder tutorialStepsHolder,
			IViewContext viewContext)
		{
			_userSession = userSession;
			_chefCollectCreditsAnimator = chefCollectCreditsAnimator;
			_flyCreditsAnimationComponentFactory = flyCreditsAnimationComponentFactory;
			_flyPantryPassBadgeAnimator = flyPantryPassBadgeAnimator;
			_chefResourcesPathResolver = chefResourcesPathResolver;
			_tutorialStepsHolder = tutorialStepsHolder;
			_viewContext = viewContext;
		}

		/// <summary>
		/// Only stores its arguments. isLastReward, together with the tutorial's HasSteps, later
		/// decides whether a pantry-pass gift shows its own pick buttons or the overlay's collect
		/// button.
		/// </summary>
		public void Setup(ChefTiersMapPopupUiConfig uiConfig, IChefTiersMapMidTierCollectGiftRewardComponent collectComponent,
			IChefTiersMapMidTierGiftView giftView, RewardModel reward, int tierId, bool isLastReward)
		{
			_tierId = tierId;
			_uiConfig = uiConfig;
			_collectComponent = collectComponent;
			_giftView = giftView;
			_reward = reward;
			_isLastReward = isLastReward;
		}

		/// <summary>
		/// Plays the kind-specific "before" state and sound, then flies the gift into the overlay.
		/// It then fills in the reward and waits for the reveal state, the overlay fade-in and the
		/// collect button. A reward of none of the four kinds still moves and fades in.
		/// </summary>
		public async Task StartCollectAsync()
		{
			await BeforeCollectAnimationAsync();

			PlayStartCollectSound();

			await MoveGiftViewForCollectAsync();

			var animateGiftTask = Task.CompletedTask;
			var animateCollectButtonTask = Task.CompletedTask;
			// Branches are tested in order and the first match wins, so a reward whose Type is
			// Credits or DishRewardMultiplier never reaches the pantry-pass or ingredient checks.
			if (_reward.Type == RewardType.Credits)
			{
				_giftView.SetCreditsReward(_reward.Amount);

				animateGiftTask = _giftView.AnimateStateAsync("start_credits");
				animateCollectButtonTask = _collectComponent.ShowCollectButtonAsync();
			}
			else if (_reward.Type == RewardType.DishRewardMultiplier)
			{
				_giftView.SetExtraDishMultiplierReward(_tierId, _reward.Options.ChefExtraDishRewardOptions.Percent,
					_reward.Options.ChefExtraDishRewardOptions.Duration);

				animateGiftTask = _giftView.AnimateStateAsync("start_mult");
				animateCollectButtonTask = _collectComponent.ShowCollectButtonAsync();
			}
			else if (_reward.IsPantryPass())
			{
				_giftView.PantryPassComponent.SetAmount(_reward.Options.PantryPass.Amount);
				_giftView.PantryPassComponent.SetDuration(_reward.Options.PantryPass.Duration);

				animateGiftTask = _giftView.AnimateStateAsync("start_pantry_pass");

				// If the pantry pass is not the last reward, or tutorial steps remain, the gift's
				// own pick buttons are hidden and the overlay's collect button is used. Otherwise
				// the button task stays completed and the gift's pantry-pass buttons stay up for
				// WaitForPopupResultAsync.
				if (!_isLastReward || _tutorialStepsHolder.HasSteps)
				{
					//hide use now button.
					_giftView.HidePantryPassButtons();
					//Show region collect button.
					animateCollectButtonTask = _collectComponent.ShowCollectButtonAsync();
				}
			}
			else if (_reward.ContainsChefIngredient())
			{
				_giftView.SetChestSkin(_reward.Options.ChestSkin);

				animateGiftTask = _giftView.AnimateStateAsync("start_chest");
				animateCollectButtonTask = _collectComponent.ShowCollectButtonAsync();
			}

			await Task.WhenAll(
				animateGiftTask,
				//wait for ui to be visible
				_collectComponent.FadeInAsync(),
				animateCollectButtonTask);
		}

		/// <summary>
		/// Plays the kind-specific collect state while hiding the collect button. For credits, the
		/// fly animation is registered and awaited first. For a pantry pass shown with the collect
		/// button, the badge flies out of the gift before the collect state starts.
		/// </summary>
		public async Task CollectAsync(CancellationToken token)
		{
			var animateGiftTask = Task.CompletedTask;
			var hideCollectButtonAnimation = Task.CompletedTask;
			if (_reward.Type == RewardType.Credits)
			{
				await RegisterAnimateCollectCreditsAsync();

				animateGiftTask = _giftView.AnimateStateAsync("collect_credits");
				hideCollectButtonAnimation = _collectComponent.HideCollectButtonAsync();
			}
			else if (_reward.Type == RewardType.DishRewardMultiplier)
			{
				animateGiftTask = _giftView.AnimateStateAsync("collect_mult");
				hideCollectButtonAnimation = _collectComponent.HideCollectButtonAsync();
			}
			else if (_reward.IsPantryPass())
			{
				if (!_isLastReward || _tutorialStepsHolder.HasSteps)
				{
					//hide "region collect button."
					hideCollectButtonAnimation = _collectComponent.HideCollectButtonAsync();
					//fly from inside the gift.
					await RunPantryPassIconFlyAnimationAsync(token);

					// A cancelled fly returns here without starting the collect state and without
					// awaiting the hide-button task that is already running.
					if (token.IsCancellationRequested)
						return;
				}

				animateGiftTask = _giftView.AnimateStateAsync("collect_pantry_pass");
			}
			else if (_reward.ContainsChefIngredient())
			{
				animateGiftTask = _giftView.AnimateStateAsync("collect_chest");
				hideCollectButtonAnimation = _collectComponent.HideCollectButtonAsync();
			}

			await Task.WhenAll(
				animateGiftTask,
				hideCollectButtonAnimation);
		}

		/// <summary>
		/// Resolves to PickNow or Collect from the first click. For a pantry pass it listens to
		/// pick-now, pick-later and the overlay's collect button together, and both pick-later and
		/// collect map to Collect. Other rewards wait only for the collect button.
		/// </summary>
		public async Task<MidTierRewardPopupResult> WaitForPopupResultAsync()
		{
			if (_reward.IsPantryPass())
			{
				//Pick Now clicked.
				var pickNowEventTask = TaskUtils.FromEvent(
					a => _giftView.PantryPassComponent.PickNowClicked += a,
					a => _giftView.PantryPassComponent.PickNowClicked -= a,
					CancellationToken.None);
				//Use Later/Collect clicked
				var collectEventTask = Task.WhenAny(
					TaskUtils.FromEvent(
						a => _giftView.PantryPassComponent.PickLaterClicked += a,
						a => _giftView.PantryPassComponent.PickLaterClicked -= a,
						CancellationToken.None),
					TaskUtils.FromEvent(
						a => _collectComponent.CollectClicked += a,
						a => _collectComponent.CollectClicked -= a,
						CancellationToken.None)
				);

				await Task.WhenAny(pickNowEventTask, collectEventTask);
				return pickNowEventTask.IsCompleted
					? MidTierRewardPopupResult.PickNow
					: MidTierRewardPopupResult.Collect;
			}
			else
			{
				await TaskUtils.FromEvent(
					a => _collectComponent.CollectClicked += a,
					a => _collectComponent.CollectClicked -= a,
					CancellationToken.None);

				return MidTierRewardPopupResult.Collect;
			}
		}

		/// <summary>
		/// Plays the kind-specific end state, then the "end" sound. It then flies the gift back
		/// while the overlay fades out, and finally waits EndCollectGiftDelay on the game's frame
		/// pulse.
		/// </summary>
		public async Task EndCollectAsync()
		{
			var animationGiftTask = Task.CompletedTask;
			if (_reward.Type == RewardType.Credits)
			{
				// For credits, the end state starts only after the credits animator's Result
				// completes.
				await _chefCollectCreditsAnimator.Result;
				animationGiftTask = _giftView.AnimateStateAsync("collect_end_credits");
			}
			else if (_reward.Type == RewardType.DishRewardMultiplier)
			{
				animationGiftTask = _giftView.AnimateStateAsync("collect_end_mult");
			}
			else if (_reward.IsPantryPass())
			{
				animationGiftTask = _giftView.AnimateStateAsync("collect_end_pantry_pass");
			}
			else if (_reward.ContainsChefIngredient())
			{
				animationGiftTask = _giftView.AnimateStateAsync("collect_end_chest");
			}

			await animationGiftTask;

			_giftView.PlaySound("end");

			await Task.WhenAll(
				MoveGiftViewBackAsync(),
				_collectComponent.FadeOutAsync());

			await GameTimer.Wait(_uiConfig.EndCollectGiftDelay, _giftView.GiftNode.Game.FramePulse, CancellationToken.None);
		}


		/// <summary>
		/// Both fields are set only by RegisterAnimateCollectCreditsAsync, so for non-credit
		/// rewards they are still null here.
		/// </summary>
		public void Dispose()
		{
			_collectCreditsRegistration.DisposeIfNotNull();
			_flyAnimationComponent.DisposeIfNotNull();
		}

		/// <summary>
		/// The fly action is built from the current container to the overlay container before
		/// reparenting. The node is then moved under the overlay container, and the action and the
		/// "fly" state run together.
		/// </summary>
		private Task MoveGiftViewForCollectAsync()
		{
			var animation = GetFlyAnimation(_giftView.GiftContainer, _collectComponent.GiftContainer, "fly");
			_giftView.GiftContainer.RemoveChild(_giftView.GiftNode);
			_collectComponent.GiftContainer.AddChild(_giftView.GiftNode);

			var framePulse = _giftView.GiftNode.Game.FramePulse;

			return Task.WhenAll(
				animation.StartActionAsync(framePulse),
				_giftView.GiftStateNode.ToStateAsync("fly")
			);
		}

		/// <summary>
		/// Reverses MoveGiftViewForCollectAsync, except that reparenting happens after the flight,
		/// so the node travels while still under the overlay container.
		/// </summary>
		private async Task MoveGiftViewBackAsync()
		{
			var animation = GetFlyAnimation(_collectComponent.GiftContainer, _giftView.GiftContainer, "fly_back");
			var framePulse = _giftView.GiftNode.Game.FramePulse;

			await Task.WhenAll(
				animation.StartActionAsync(framePulse),
				_giftView.GiftStateNode.ToStateAsync("fly_back")
			);

			_collectComponent.GiftContainer.RemoveChild(_giftView.GiftNode);
			_giftView.GiftContainer.AddChild(_giftView.GiftNode);

			// After reparenting, the local position is set to the gift container's world position
			// converted into the new parent's space; that parent is the same container.
			_giftView.GiftNode.TransformModel.Position =
				_giftView.GiftNode.Parent.CalculateWorldToLocal(_giftView.GiftContainer.TransformModel
					.WorldTransform.Position);
		}

		/// <summary>
		/// The move lasts as long as the named gift state, so the movement and the state animation
		/// end together. Position and time both interpolate linearly.
		/// </summary>
		private MoveFromToObjectAction GetFlyAnimation(AbstractNode fromNode, AbstractNode toNode, string stateName)
		{
			var animationDuration = _giftView.GiftStateNode.FindStateDuration(stateName);
			var animation = new MoveFromToObjectAction(_giftView.GiftNode, fromNode, toNode);
			animation.WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
				.WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
				.WithDuration(animationDuration);

			return animation;
		}

		/// <summary>
		/// Builds the fly-credits component from session-specific view paths and the configured fly
		/// count and interval. It then registers the component with the shared animator in mid-tier
		/// gift mode, with a callback that flies credits toward the gift's credit container. Both
		/// the component and the registration are kept for Dispose.
		/// </summary>
		private async Task RegisterAnimateCollectCreditsAsync()
		{
			_flyAnimationComponent = _flyCreditsAnimationComponentFactory(new ChefFlyCreditsAnimationComponentConfig
			{
				ParticlesViewPath =
					_chefResourcesPathResolver.GetMidTierGiftCreditAnimationParticlesViewPath(_userSession.Id),
				FlyCreditViewPath = _chefResourcesPathResolver.GetFlyCreditViewPath(_userSession.Id,
					ChefFlyRewardsAnimationOwner.TiersMapPopup),
				FlyCreditsCount = _uiConfig.CreditFlyCount,
				FlyDelay = _uiConfig.CreditFlyIntervalMs
			});

			_collectCreditsRegistration = await _chefCollectCreditsAnimator.RegisterAnimationAsync(
				ChefCollectCreditsAnimationMode.MidTierGiftCollectAnimation,
				w => _flyAnimationComponent.PlayAnimationAsync(w, _giftView.CreditContainer, CancellationToken.None), _viewContext, CancellationToken.None);
		}

		private void PlayStartCollectSound()
		{

			if (_reward.Type == RewardType.Credits)
			{
				_giftView.PlaySound("credit");	
			}
			else if (_reward.Type == RewardType.DishRewardMultiplier)
			{
				_giftView.PlaySound("mult");	
			}
			else if (_reward.IsPantryPass())
			{
				_giftView.PlaySound("pantry_pass");
			}
			else if (_reward.ContainsChefIngredient())
			{
				_giftView.PlaySound("chest");
			}
		}

		private Task BeforeCollectAnimationAsync()
		{
			if (_reward.Type == RewardType.Credits)
			{
				return _giftView.AnimateStateAsync("before_credits");
			}

			if (_reward.Type == RewardType.DishRewardMultiplier)
			{
				return _giftView.AnimateStateAsync("before_mult");
			}

			if (_reward.IsPantryPass())
			{
				return _giftView.AnimateStateAsync("before_pantry_pass");
			}

			if (_reward.ContainsChefIngredient())
			{
				return _giftView.AnimateStateAsync("before_chest");
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Flies the badge from the icon placeholder inside the gift to the pantry badge
		/// placeholder over PantryPassIconFlyDurationMs, honouring the caller's token.
		/// </summary>
		private Task RunPantryPassIconFlyAnimationAsync(CancellationToken token)
		{
			return _flyPantryPassBadgeAnimator.AnimateAsync(
				_giftView.PantryPassIconPlaceholder,
				_giftView.PantryBadgePlaceholder,
				_userSession.Id,
				_uiConfig.PantryPassIconFlyDurationMs,
				token);
		}

		private readonly ChefSession _userSession;
		private readonly IChefCollectCreditsAnimator _chefCollectCreditsAnimator;
		private readonly Func<ChefFlyCreditsAnimationComponentConfig, IChefFlyCreditsAnimationComponent>
			_flyCreditsAnimationComponentFactory;
		private readonly IFlyPantryPassBadgeAnimator _flyPantryPassBadgeAnimator;
		private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
		private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
		private readonly IViewContext _viewContext;

		private ChefTiersMapPopupUiConfig _uiConfig;
		private IChefTiersMapMidTierCollectGiftRewardComponent _collectComponent;
		private IChefTiersMapMidTierGiftView _giftView;
		private RewardModel _reward;
		private IDisposable _collectCreditsRegistration;
		private IChefFlyCreditsAnimationComponent _flyAnimationComponent;
		private int _tierId;
		private bool _isLastReward;
	}
}
