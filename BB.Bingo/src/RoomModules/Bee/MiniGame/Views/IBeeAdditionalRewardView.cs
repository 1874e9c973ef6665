using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee additional reward container view.
	/// </summary>
	internal interface IBeeAdditionalRewardView : IContentView,
		IDisposableOwner
	{
		/// <summary>
		/// Gets show action.
		/// </summary>
		/// <returns></returns>
		AbstractAction GetShowAction();

		/// <summary>
		/// Sets reward container view.
		/// </summary>
		/// <param name="view"></param>
		void SetRewardView(IContentView view);
	}
}
