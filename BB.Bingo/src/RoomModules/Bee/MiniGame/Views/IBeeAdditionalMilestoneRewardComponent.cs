using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee additional milestone reward view interface.
	/// </summary>
	internal interface IBeeAdditionalMilestoneRewardComponent
	{
		/// <summary>
		/// Additional reward placeholder.
		/// </summary>
		ContainerNode AdditionalRewardPlaceholder { get; }

		/// <summary>
		/// Gets show action.
		/// </summary>
		/// <returns></returns>
		AbstractAction GetShowAction();
	}
}
