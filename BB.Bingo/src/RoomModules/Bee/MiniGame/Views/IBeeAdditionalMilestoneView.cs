using BB.Assets;
using BB.Bingo.RoomModules.Bee.MiniGame.Common;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee additional milestone view interface.
	/// </summary>
	internal interface IBeeAdditionalMilestoneView : IBeeMilestoneView, 
		IDisposableOwner
	{
		/// <summary>
		/// Sets view type.
		/// </summary>
		/// <param name="type"></param>
		void SetType(int type);

		/// <summary>
		/// Sets emplacement.
		/// </summary>
		/// <param name="emplacement"></param>
		void SetEmplacement(BeeAdditionalMilestoneEmplacement emplacement);

		/// <summary>
		/// Plays hit.
		/// </summary>
		void PlayHit();
	}
}
