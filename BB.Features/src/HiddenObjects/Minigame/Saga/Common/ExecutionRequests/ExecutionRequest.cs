/*
 * Request with no result; Complete only marks it done and raises completion, and only the first
 * call has any effect.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal class ExecutionRequest : ExecutionRequestBase
    {
        public void Complete()
        {
            CompleteInternal();
        }
    }
}
