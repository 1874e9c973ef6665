/*
 * The action a dice tile carries, with explicit values 0 to 9. NoAction is 0, so it is also the
 * default of any unset field of this type.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models
{
    public enum DiceActionType
    {
        NoAction = 0,
        RewardSmall = 1,
        RewardMedium = 2,
        RewardBigWin = 3,
        RewardSpecialBox = 4,
        MoveForward = 5,
        MoveBackward = 6,
        ExtraDice = 7,
        Home = 8,
        Jackpot = 9
    }
}
