/*
 * One penalty entry of a round: an order number, an error count and two second counts,
 * ErrorsSeconds and PenaltySeconds; LevelRoundModel holds an array of them.
 */
namespace BB.Features.HiddenObjects.Common.Models
{
    internal class PenaltyModel
    {
        public readonly int OrderNumber;
        public readonly int ErrorCount;
        public readonly int ErrorsSeconds;
        public readonly int PenaltySeconds;

        public PenaltyModel(int orderNumber, int errorCount, int errorsSeconds, int penaltySeconds)
        {
            OrderNumber = orderNumber;
            ErrorCount = errorCount;
            ErrorsSeconds = errorsSeconds;
            PenaltySeconds = penaltySeconds;
        }
    }
}
