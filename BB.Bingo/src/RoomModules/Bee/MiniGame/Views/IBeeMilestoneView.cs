using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee milestone view.
	/// </summary>
	internal interface IBeeMilestoneView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Sets progress.
		/// </summary>
		float Progress { get; set; }

		/// <summary>
		/// Sets max progress.
		/// </summary>
		float MaxProgress { get; set; }

		/// <summary>
		/// Sets reward to reward container.
		/// </summary>
		/// /// <param name="rewardView"></param>
		/// <param name="rewardIndex"></param>
		/// <param name="rewardAmount"></param>
		void SetReward(IContentView rewardView, int rewardIndex, long rewardAmount);

		/// <summary>
		/// Shows rewards async.
		/// </summary>
		/// <param name="rewardsCount"></param>
		/// <returns></returns>
		Task ShowRewardsAsync(int rewardsCount);

		/// <summary>
		/// Rolls pot async.
		/// </summary>
		/// <returns></returns>
		Task RollPotAsync();

		/// <summary>
		/// Progress bar node.
		/// </summary>
		ProgressBarNode ProgressBarNode { get; }

		/// <summary>
		/// Sets livest getting state.
		/// </summary>
		void SetLivesGettingState();

		/// <summary>
		/// Sets pot default state.
		/// </summary>
		void SetPotDefaultState();

		/// <summary>
		/// Hits pot async.
		/// </summary>
		/// <returns></returns>
		Task HitPotAsync();
	}
}
