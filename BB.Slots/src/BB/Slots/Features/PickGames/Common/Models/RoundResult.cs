/*
 * Round outcomes with Undefined at zero; CompleteRound shares Win's value, so the two compare
 * equal.
 */
namespace BB.Slots.Features.PickGames.Common.Models
{
    internal enum RoundResult
    {
        Undefined = 0,
        Win = 1,
        Lose = 2,
        NextRound = 3,
        Continue = 4,
        CompleteRound = Win
    }
}
