using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
	/// <summary>
	/// Interafce for views with hide logic.
	/// </summary>
	internal interface IHideable
	{
		/// <summary>
		/// Gets hide action.
		/// </summary>
		/// <returns></returns>
		AbstractAction GetHideAction();
	}
}
