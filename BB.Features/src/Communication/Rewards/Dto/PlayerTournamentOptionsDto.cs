/*
 * Player tournament data inside reward options. It carries item and inflow types, points, theme_id
 * and an array of style configs.
 */
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Communication.Rewards.Dto
{
    public class PlayerTournamentOptionsDto
    {
        public int id;
        public PlayerTournamentItemType item_type;
        public TournamentInflowType inflow_type;
        public int points;
        public int theme_id;
	    public StyleConfigsDto[] configs;
    }
}
