using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
	/// <summary>
	/// Bee chest reward container view.
	/// </summary>
	internal interface IBeeChestRewardContainerView : IContentView, IDisposableOwner, IHideable
	{
		/// <summary>
		/// Sets reward container view.
		/// </summary>
		/// <param name="rewardView"></param>
		void SetRewardContainerView(IContentView rewardView);
	}
}
