/*
 * Plain data holder for three integer settings; nothing here reads or checks them.
 */
namespace BB.Features.Chef.Popup.Leaderboard
{
    public class ChefLeaderBoardTableComponentConfig
    {
        public int PositionsForMaxDuration;

        public int MinDuration;

        public int MaxDuration;
    }
}
