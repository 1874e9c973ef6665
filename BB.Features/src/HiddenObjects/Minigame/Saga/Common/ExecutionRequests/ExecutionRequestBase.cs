/*
 * Shared one-shot completion state for all requests. CompleteInternal sets IsCompleted, raises
 * Completed, then calls OnCompleted, and any later call does nothing, so handlers and subclasses
 * react to completion exactly once.
 */
using System;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal abstract class ExecutionRequestBase
    {
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// The empty default handler lets CompleteInternal raise the event without a null check.
        /// </summary>
        public event Action Completed = delegate { }; 

        protected void CompleteInternal()
        {
            if (!IsCompleted)
            {
                IsCompleted = true;
                // Completed subscribers run before OnCompleted, so at this point they still see
                // state that OnCompleted has not yet changed.
                Completed();
                OnCompleted();
            }
        }

        /// <summary>
        /// INTENTIONALLY don't invokes base members (`Completed` & `OnCompleted`)! 
        /// </summary>
        protected virtual void OnCompleted()
        { }
    }
}
