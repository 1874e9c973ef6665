namespace BB.Features.MapMilestones.Models
{
    /// <summary>
    /// Objective tiers. Undefined is the default value, so a tier that was never set reads as
    /// Undefined.
    /// </summary>
    public enum MapMilestoneObjectiveType
    {
        Undefined,
        Bronze,
        Silver,
        Gold,
        // The names of the three objectives, in order, that BB.App's Facelift island milestone view reads.
        Island = Bronze,
        Plant = Silver,
        Kiosk = Gold
    }
}
