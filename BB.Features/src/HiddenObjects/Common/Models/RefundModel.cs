/*
 * Wraps a single refund amount; GetSagaModel carries one.
 */
namespace BB.Features.HiddenObjects.Common.Models
{
    internal class RefundModel
    {
        public readonly int Amount;

        public RefundModel(int amount)
        {
            Amount = amount;
        }
    }
}
