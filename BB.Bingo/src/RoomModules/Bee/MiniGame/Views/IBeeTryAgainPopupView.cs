using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee try again popup view interface.
	/// </summary>
	internal interface IBeeTryAgainPopupView : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable
	{
		/// <summary>
		/// Sets lives count.
		/// </summary>
		/// <param name="count"></param>
		void SetLivesCount(int count);

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();
	}
}
