/*
 * Request that carries a value back: Complete stores the result before signalling completion, so
 * Completed handlers can already read it.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{ 
    internal class ExecutionRequest<T> : ExecutionRequestBase
    {
        public T Result { get; private set; }

        public void Complete(T result)
        {
            // A second Complete overwrites Result, but completion handlers have already run once
            // and will not run again.
            Result = result;
            CompleteInternal();
        }
    }
}
