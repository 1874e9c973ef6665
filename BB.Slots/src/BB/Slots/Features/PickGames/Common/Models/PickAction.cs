/*
 * Lists what a pick can do, with explicit values so raw integer codes map one to one; Undefined is
 * zero, which is also the default of an unset field.
 */
namespace BB.Slots.Features.PickGames.Common.Models
{
    internal enum PickAction
    {
        Undefined = 0,
        Reward = 1,
        Advance = 2,
        PickAgain = 3,
        Multiplier = 4,
        Lose = 5,
        AddCopper = 6,
        AddBronze = 7,
        AddSilver = 8,
        AddGold = 9,
        AddAll = 10,
        FreeSpins = 11,
        StartSpins = 12,
        StartBonus = 13,
        Collection = 14,
        MultiCoins = 15,
        MultiJackpot = 16
    }
}
