/*
 * Tournament id and the current tab type.
 */
using BB.Features.PlayerTournament.Communication.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PlayerTournamentDto
    {
        public int tournament_id;
        public TournamentTabType current_tab_type;
    }
}
