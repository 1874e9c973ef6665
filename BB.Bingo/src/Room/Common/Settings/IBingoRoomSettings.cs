/*
 * Room settings with read-only behavior flags and a currency multiplier, plus a write-only
 * matching URL.
 */
namespace BB.Bingo.Room.Common.Settings
{
    public interface IBingoRoomSettings
    {
        bool IsHardRoundStatesBehaviorActive { get; }
        bool IsHardUserStatesBehaviorActive { get; }

        int PowerUpsCurrencyMultiplier { get; }
        string MatchingUrl { set; }
    }
}
