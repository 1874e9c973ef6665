/*
 * Lists the modifiers a card square can carry. None is value 0, the default of an unset value.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    public enum PvpSquareModifier
    {
        None,
        Daub,
        FreeSpace,
        Jack,
        Hammer,
        Mole
    }
}
