/*
 * Contract returning asset paths for the mini-game, pre-round badge and round progress bar.
 */
namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    public interface IHosPathResolver
    {
        string GetMiniGamePath();
        string GetPreRoundBadgePath();
        string GetRoundProgressBarPath();
    }
}
