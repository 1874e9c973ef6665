namespace BB.Slots.Common.Views
{
    /// <summary>
    /// Returns an int draw order for a symbol given as a string.
    /// </summary>
    public interface ISymbolsDrawOrderView : ISlotCityView
    {
        int GetDrawOrder(string symbol);
    }
}
