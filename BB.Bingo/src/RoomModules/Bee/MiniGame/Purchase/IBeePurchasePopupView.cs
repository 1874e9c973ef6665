using ContentSystem.Scenes;
using BB.Controllers;
using BB.Assets;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
	/// <summary>
	/// Bee purchase popup view interface.
	/// </summary>
	internal interface IBeePurchasePopupView : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable
	{
		/// <summary>
		/// Sets purchase view.
		/// </summary>
		/// <param name="view"></param>
		void SetPurchaseView(IContentView view);
	}
}
