/*
 * Priority values with implicit numbering from Trivia at 0 to ObstacleTrail at 19, so inserting a
 * member shifts every value after it.
 */
namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    public enum RoundMiniGamePriority
    {
        Trivia,
        LightOn,
        SecretKey,
        Dice,
        HeartsOrSpades,
        Gacha,
        Hammer,
        Gems,
        Doors,
        Pyramid,
        Pirate,
        Lightning,
        HorseRace,
        Bee,
        Thanksgiving,
        CatchAndFire,
        WomenSoccer,
        StoryTrail,
        PlainTrail,
        ObstacleTrail
    }
}
