using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.Map.Views
{
	/// <summary>
	/// Bee map milestone view interface.
	/// </summary>
	internal interface IBeeMapMilestoneView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Sets collected state.
		/// </summary>
		void SetCollectedState();
	}
}
