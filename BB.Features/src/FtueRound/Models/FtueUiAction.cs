/*
 * A UI message tied to an optional iteration: with no iteration it can be sent on every one, and
 * with a value of 3 only on iteration 3.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueUiAction
    {
        public readonly string Message;
        private readonly int? _iterationToSend;

        public FtueUiAction(string message, int? iterationToSend)
        {
            Message = message;
            _iterationToSend = iterationToSend;
        }

        public bool IsTimeToSend(int iteration)
        {
            return !_iterationToSend.HasValue || (_iterationToSend.Value == iteration);
        }
    }
}
