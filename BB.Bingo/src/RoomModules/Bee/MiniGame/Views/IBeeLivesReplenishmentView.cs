using BB.Assets;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee lives replenishment view interface.
	/// </summary>
	internal interface IBeeLivesReplenishmentView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Ready to hit lives counter.
		/// </summary>
		event Action ReadyToHitLivesCounter;

		/// <summary>
		/// Shows milestone lives async.
		/// </summary>
		/// <returns></returns>
		Task ShowMilestoneLivesAsync();

		/// <summary>
		/// Shows purchase lives async.
		/// </summary>
		/// <returns></returns>
		Task ShowPurchaseLivesAsync();
	}
}
