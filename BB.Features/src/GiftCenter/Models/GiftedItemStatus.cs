namespace BB.Features.GiftCenter.Models {
    /// <summary>
    /// Validity of a gifted item.
    /// </summary>
    public enum GiftedItemStatus {
        Valid,
        DoesNotExist,
        RequiresUpdate,
        Invalid,
        // Another name callers use: the item can be shown.
        Ready = Valid
    }
}
