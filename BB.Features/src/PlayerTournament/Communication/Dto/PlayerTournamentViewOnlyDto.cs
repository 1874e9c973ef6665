/*
 * Payload of the view-only phase message.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class PlayerTournamentViewOnlyDto
    {
        public ContestRunViewOnlyDto[] contestRuns;
    }
}
