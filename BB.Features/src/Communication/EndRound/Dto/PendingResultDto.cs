/*
 * Raw pending round record. PendingResultModelExtensions.ToModel turns it into a
 * PendingResultModel.
 */
namespace BB.Features.Communication.EndRound.Dto
{
    public class PendingResultDto
    {
        public string round_id;
        public string round_type;
        public string round_event;
    }
}
