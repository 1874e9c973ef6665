/*
 * Shared payload for both finished-run and cancelled-run messages.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class FinishPlayerTournamentDto
    {
        public string runId;
    }
}
