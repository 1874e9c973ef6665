using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
	/// <summary>
	/// Bee win state view interface.
	/// </summary>
	public interface IBeeWinStateView : IRoundSummaryPartialView,
		IDisposableOwner
	{
		/// <summary>
		/// Reward animation started.
		/// </summary>
		event Action RewardAnimationStarted;

		/// <summary>
		/// Credit fly placeholder.
		/// </summary>
		ContainerNode CreditFlyPlaceholder { get; }

		/// <summary>
		/// Powerup fly placeholder.
		/// </summary>
		ContainerNode PowerupFlyPlaceholder { get; }

		/// <summary>
		/// Sets progress.
		/// </summary>
		/// <param name="progress"></param>
		void SetProgress(int progress);

		/// <summary>
		/// Sets additional progress.
		/// </summary>
		/// <param name="progress"></param>
		void SetAdditionalProgress(int progress);

		/// <summary>
		/// Sets reward.
		/// </summary>
		/// <param name="rewardIndex"></param>
		/// <param name="rewardView"></param>
		void SetReward(int rewardIndex, IContentView rewardView);

		/// <summary>
		/// Shows win async.
		/// </summary>
		/// <param name="currentMode"></param>
		/// <returns></returns>
		Task ShowWinAsync(int currentMode);

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();
	}
}
