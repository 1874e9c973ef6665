/*
 * Format pattern for delivered-gift notifications; {0} receives either a recipient-and-item phrase
 * or a gift count.
 */
namespace BB.Features.DeepLinks.Incentives
{
    public class IncentiveMessagePatterns
    {
        public const string SendGiftMessagePattern = "You have sent {0}!";
    }
}
