/*
 * Holds layout values for the game-cycle map that are loaded from a resource config file.
 */
namespace BB.Features.Teams.MainTeamScreen.GameCycle {
    class TeamsGameCycleConfig {
        public int MembersInRow;
        
        public float MembersBotViewTooltipPadding;
        
        public int MembersRowOffset;
        
        public int MembersTopOffset;
        
        public int MembersBotOffset;
    }
}
