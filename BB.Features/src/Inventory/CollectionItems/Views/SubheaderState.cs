namespace BB.Features.Inventory.CollectionItems.Views
{
    /// <summary>
    /// Where the subheader sits, or whether it is hidden.
    /// </summary>
    public enum SubheaderState
    {
        Hidden,
        Top,
        Bottom,
        // The subheader beside the stars progress: centred (SmallByTier) or left-aligned.
        Center,
        Left
    }
}
