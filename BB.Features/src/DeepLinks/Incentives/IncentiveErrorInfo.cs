/*
 * Immutable title and message pair that the generic sorry popup shows for a failed incentive.
 */
namespace BB.Features.DeepLinks.Incentives
{
    internal class IncentiveErrorInfo
    {
        public readonly string Title;
        public readonly string Message;

        public IncentiveErrorInfo(string title, string message)
        {
            Title = title;
            Message = message;
        }
    }
}
