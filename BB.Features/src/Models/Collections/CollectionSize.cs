namespace BB.Features.Models.Collections
{
    /// <summary>
    /// Values are item counts per collection, for example Big has 12 items. Unknown is 0.
    /// </summary>
    public enum CollectionSize
    {
        Unknown = 0,
        Small = 6,
        FasterProgression = 9,
        Big = 12,
		SmallByTier = 18,
        Size12 = Big,
        Size18 = SmallByTier,
        Size6 = Small,
        Size9 = FasterProgression,
        NotSet = Unknown,
        // The names BB.Bingo's room collection tables and racks read: by count (CollectionMechanics),
        // Medium (the 9-item size) and BigTier (the 18-item one) (Collectibles).
        _6 = Small,
        _9 = FasterProgression,
        _12 = Big,
        _18 = SmallByTier,
        Medium = FasterProgression,
        BigTier = SmallByTier
    }
}
