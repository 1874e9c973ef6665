using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
	/// <summary>
	/// Bee reward container view.
	/// </summary>
	internal interface IBeeRewardContainerView : IContentView, IDisposableOwner, IHideable
	{
		/// <summary>
		/// Sets reward.
		/// </summary>
		/// <param name="rewardView"></param>
		void SetReward(IContentView rewardView);

		/// <summary>
		/// Sets count.
		/// </summary>
		/// <param name="count"></param>
		void SetCount(long count);
	}
}
