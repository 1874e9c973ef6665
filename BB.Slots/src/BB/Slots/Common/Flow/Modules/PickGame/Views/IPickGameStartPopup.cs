using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.PickGame.Views
{
	/// <summary>
	/// The popup that announces a pick game.
	/// </summary>
	public interface IPickGameStartPopup : IContentViewWithResult<Unit>, ICancallable
	{
	}
}
