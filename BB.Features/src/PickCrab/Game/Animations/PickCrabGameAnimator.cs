/*
 * Animates rewards flying out of a crab item. The item model's reward views are paired with the
 * component's fly positions, and unsupported reward types are dropped. The remaining view models
 * are sent to the view factory to get their views. The views are then added to the popup at their
 * positions, and all fly actions run in parallel on the popup's frame pulse. The views are
 * disposed once the animation finishes or stops.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Game.Resources.Components;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Features.SaveUpGame.Animations;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne.Utils;

namespace BB.Features.PickCrab.Game.Animations
{
	class PickCrabGameAnimator : IPickCrabGameAnimator
	{
		/// <summary>
		/// Only these reward types get a fly animation. All others are filtered out before any
		/// views are requested.
		/// </summary>
		private static readonly RewardType[] SupportedFlyRewardsTypes =
		{
			RewardType.Credits, RewardType.Powerups, RewardType.PickCrabProgress
		};
		private readonly IPickCrabGameAnimationViewFactory _viewFactory;

		public PickCrabGameAnimator(IPickCrabGameAnimationViewFactory viewFactory)
		{
			_viewFactory = viewFactory;
		}

		public async Task ShowFlyRewardsAnimationAsync(string themeName,
			IPickCrabGamePopupView popupView, IPickCrabItemComponent crabComponent, PickCrabItemModel crabModel,
			CancellationToken token
		)
		{
			// Zip stops at the shorter sequence. With 3 positions and 5 rewards, only the first 3
			// rewards are considered.
			var viewModels = crabComponent.RewardFlyPositions.Zip(crabModel.RewardViews,
					(position, reward) =>
					{
						if (!reward.Type.In(SupportedFlyRewardsTypes)) return null;

						return new PickCrabGameRewardsAnimationViewModel(reward, position);
					})
				.Where(p => p != null).ToArray();
			if (viewModels.IsNullOrEmpty()) return;

			var modelsViewsResult =
				await _viewFactory.CreateGameRewardsViewModelsAsync(
					themeName, viewModels, popupView.Config.ProgressSymbolViewCount, token);
			// On cancellation, any completed views are disposed and no animation runs.
			if (token.IsCancellationRequested || modelsViewsResult.IsCancelled)
			{
				modelsViewsResult.DisposeIfCompleted();
				return;
			}

			// Leaving the using block detaches and disposes every view model's views, also when
			// the action throws.
			using (WrapAnimationViewsUsing(popupView, viewModels))
			{
				await ActionUtils.StartActionAsync(new Monosyne.Actions.Parallel(viewModels.SelectArray(m =>
					CreateFlyRewardsAction(popupView, m))), popupView.FramePulse, token);
			}
		}

		private static Monosyne.Actions.AbstractAction CreateFlyRewardsAction(IPickCrabGamePopupView popupView,
			PickCrabGameRewardsAnimationViewModel viewModel
		)
		{
			if (viewModel.MultipleRewardsView != null)
			{
				var mrv = viewModel.MultipleRewardsView;
				// Converts the world start position into the local space of the view's content
				// before taking its fly action.
				mrv.Position = mrv.Content.CalculateWorldToLocal(viewModel.Position);
				return viewModel.MultipleRewardsView.GetFlyAction();
			}

			// Symbols fly through four points, each converted into the local space of the first
			// symbol's content: the start, the start shifted left by the offset, the target
			// shifted left, and the target. With offset 20 and start (100,50), the second point is
			// (80,50). Progress then rises by the reward amount cast to int.
			if (!viewModel.ProgressSymbolViews.IsNullOrEmpty())
			{
				var parentNode = viewModel.ProgressSymbolViews.First().Content;
				int flyMarketRewardPositionOffset = popupView.Config.FlyMarketRewardPositionOffset;
				var absolutePosition = viewModel.Position;
				var progressTarget = popupView.ProgressComponent.RewardFlyTarget;
				return new Monosyne.Actions.Sequence(
					SaveUpAnimationsUtils.GetMultipleFlyingItemsAction(viewModel.ProgressSymbolViews,
						new SaveUpMultipleFlyParameters(popupView.Config.ProgressSymbolFlyOffsetMs,
							parentNode.CalculateWorldToLocal(absolutePosition),
							parentNode.CalculateWorldToLocal(new Monosyne.Vector2D(absolutePosition.X - flyMarketRewardPositionOffset, absolutePosition.Y)),
							parentNode.CalculateWorldToLocal(new Monosyne.Vector2D(progressTarget.X - flyMarketRewardPositionOffset, progressTarget.Y)),
							parentNode.CalculateWorldToLocal(progressTarget)
						)),
					popupView.ProgressComponent.GetIncreaseProgressAction((int)viewModel.Reward.Amount)
				);
			}

			// A view model with neither view adds an empty action to the parallel set.
			return EmptyAction.Instance;
		}

		private static IDisposable WrapAnimationViewsUsing(IPickCrabGamePopupView popupView, PickCrabGameRewardsAnimationViewModel[] viewModels)
		{
			// Each view model's content is added at its position. For progress rewards, the first
			// symbol's content is used.
			viewModels.ForEach(m => popupView.AddContentChild(m.Position, m.MultipleRewardsView?.Content ?? m.ProgressSymbolViews.First().Content));
			return new DisposableSource(() => viewModels.ForEach(m => m.Dispose()));
		}
	}
}
