/*
 * Client-side form of a pending round result, produced by PendingResultDto.ToModel.
 */
namespace BB.Features.Communication.EndRound.Model
{
    public class PendingResultModel
    {
        public string RoundId;
        public RoundResultType RoundType;
        public DisconnectRoundState RoundEvent;
    }
}
