/*
 * Lists dice item kinds from 1 to 4; a default of 0 matches no member.
 */
namespace BB.Features.Dice.Common
{
    public enum DiceItemType
    {
        Normal = 1,
        Big = 2,
        Super = 3,
        Mega = 4,
    }
}
