using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee final milestone view interface.
	/// </summary>
	internal interface IBeeFinalMilestoneView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Rewards component.
		/// </summary>
		IRewardsComponent RewardsComponent { get; }

		/// <summary>
		/// Progress.
		/// </summary>
		float Progress { get; set; }

		/// <summary>
		/// Max progress.
		/// </summary>
		float MaxProgress { get; set; }

		/// <summary>
		/// Shows grand win async.
		/// </summary>
		/// <returns></returns>
		Task ShowGrandWinAsync();

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();
	}
}
