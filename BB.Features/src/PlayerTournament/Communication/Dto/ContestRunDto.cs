/*
 * Base run data: id, theme, remaining time and badge type.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class ContestRunDto
    {
        public string runId;
        public int themeId;
        public long timeToFinishMs;
        public string badgeType;
    }
}
