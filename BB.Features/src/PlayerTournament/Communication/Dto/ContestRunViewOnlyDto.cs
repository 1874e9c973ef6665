/*
 * Names a single run inside a view-only phase message.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class ContestRunViewOnlyDto
    {
        public string runId;
    }
}
