namespace BB.Features.Inventory.CollectionItems.Views
{
    /// <summary>
    /// Where the subheader sits, or whether it is hidden.
    /// </summary>
    public enum SubheaderState
    {
        Hidden,
        Top,
        Bottom
    }
}
