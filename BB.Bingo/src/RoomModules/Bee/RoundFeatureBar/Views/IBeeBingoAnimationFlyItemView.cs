using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views
{
	/// <summary>
	/// Bee round feature bingo animation view interface.
	/// </summary>
	internal interface IBeeBingoAnimationFlyItemView : IModFlyAnimView, IContentView, IDisposableOwner
	{
		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();
	}
}
