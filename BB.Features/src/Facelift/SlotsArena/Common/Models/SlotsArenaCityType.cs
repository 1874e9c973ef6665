/*
 * Slots arena city kinds by position, Regular 0 to HighRoller 3.
 */
namespace BB.Features.Facelift.SlotsArena.Common.Models
{
    public enum SlotsArenaCityType
    {
        Regular,
        Seasonal,
        Featured,
        HighRoller
    }
}
