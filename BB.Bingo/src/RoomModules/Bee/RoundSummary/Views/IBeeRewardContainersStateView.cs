using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
	/// <summary>
	/// Bee reward containers state view interface.
	/// </summary>
	internal interface IBeeRewardContainersStateView : IRoundSummaryPartialView,
		IDisposableOwner
	{
		/// <summary>
		/// Reward animation started.
		/// </summary>
		event Action RewardAnimationStarted;

		/// <summary>
		/// Sets reward.
		/// </summary>
		/// <param name="rewardIndex"></param>
		/// <param name="rewardView"></param>
		void SetReward(int rewardIndex, IContentView rewardView);

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();

		/// <summary>
		/// Shows win async. Unlike IBeeWinStateView.ShowWinAsync, it takes no current mode
		/// argument, so any mode-specific setup has to be applied before this call.
		/// </summary>
		Task ShowWinAsync();
	}
}
