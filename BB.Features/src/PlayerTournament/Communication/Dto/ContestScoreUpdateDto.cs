/*
 * Score update for a run; the shown service reads only externalEventMessageId from it.
 */
using System.Collections.Generic;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class ContestScoreUpdateDto
    {
        public string runId;
        public int? rank;
        public int prevScore;
        public int score;
        public string externalEventMessageId;
        public Dictionary<string, int> values;
    }
}
