using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.Map.Views
{
	/// <summary>
	/// Bee character view interface.
	/// </summary>
	internal interface IBeeCharacterView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();

		/// <summary>
		/// Sets default state.
		/// </summary>
		/// <param name="isOnMilestoneStart">If is on milestone - controls flip.</param>
		void SetDefaultState(bool isOnMilestoneStart);
	}
}
