namespace BB.Features.GiftCenter.Models {
    /// <summary>
    /// Validity of a gifted item.
    /// </summary>
    public enum GiftedItemStatus {
        Valid,
        DoesNotExist,
        RequiresUpdate,
        Invalid
    }
}
