/*
 * Holds one reward to animate, its world start position and the views created for it. The view
 * factory fills one of the two view properties depending on the reward type. Dispose detaches each
 * view from its parent and then disposes it, skipping views left null.
 */
using System;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Utils;
using Monosyne;

namespace BB.Features.PickCrab.Game.Animations
{
	class PickCrabGameRewardsAnimationViewModel : IDisposable
	{
		// Required for animation
		public readonly RewardModel Reward;
		public readonly Vector2D Position;

		// Optional depending on the RewardType
		public IPickCrabFlyMultipleRewardsView MultipleRewardsView { get; set; }
		public IPickCrabFlyProgressSymbolView[] ProgressSymbolViews { get; set; }

		public PickCrabGameRewardsAnimationViewModel(RewardModel reward, Vector2D position)
		{
			Reward = reward;
			Position = position;
		}

		public void Dispose()
		{
			MultipleRewardsView?.RemoveFromParentSafe();
			(MultipleRewardsView as IDisposable)?.Dispose();

			ProgressSymbolViews?.ForEach(v =>
			{
				v.RemoveFromParentSafe();
				v.Dispose();
			});
		}
	}
}
