namespace BB.Slots.Common.Views
{
	/// <summary>
	/// The scene of one reel symbol.
	/// </summary>
	public interface ISymbolView : ISlotCityView
	{
	}
}
