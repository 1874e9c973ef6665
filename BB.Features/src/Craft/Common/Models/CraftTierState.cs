namespace BB.Features.Craft.Common.Models
{
    /// <summary>
    /// The member order sets the underlying values, so Completed is zero and the default.
    /// </summary>
    public enum CraftTierState
    {
        Completed,
        Active,
        Locked,
        // The craft progress determiner names a locked tier Blocked.
        Blocked = Locked
    }
}
