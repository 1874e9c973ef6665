using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.PickGame.Views
{
	/// <summary>
	/// The popup shown when a pick game is rescued after a reconnect.
	/// </summary>
	public interface IPickGameRescuePopup : IContentViewWithResult<Unit>, ICancallable
	{
	}
}
