/*
 * Supplies asset paths for the tournament widget, badge, panel background, bingo button icon,
 * sounds and inflow animation config, plus one summary icon path per modifier.
 */
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    public interface IPlayerTournamentPathResolver
    {
        string GetPreRoundBffWidgetPath();
        string GetFeatureBadgePath();
        string GetPanelBackgroundViewPath();
        string GetBingoButtonIconViewPath();
        string GetModSummaryIconPath(BingoModifiers mod);
        string GetSoundsViewPath();
        string GetBingoInflowAnimationConfigPath();
    }
}
