/*
 * Payload of the active-runs message; its runs become the tournament icon.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class ActivePlayerTournamentDto
    {
        public ContestRunDto[] contestRuns;
    }
}
