namespace BB.Slots.Common.Views
{
	/// <summary>
	/// The scene holding the machine's symbols.
	/// </summary>
	public interface ISymbolsView : ISlotCityView
	{
	}
}
