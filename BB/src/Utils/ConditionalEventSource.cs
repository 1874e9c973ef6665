/*
 * Lets subscribers attach an action with their own parameters; on Raise, the validation function
 * tests each subscriber's parameters against the raise arguments, and only matching actions run.
 */
using System;
using System.Collections.Generic;

namespace BB.Utils
{
    public class ConditionalEventSource<TEventParams, TRaiseParams> : IConditionalEventSource<TEventParams>
    {
        private readonly Func<TRaiseParams, TEventParams, bool> _validateFunc;
        private readonly Dictionary<Action, Action> _unsubscribeMap;

        /// <summary>
        /// The empty starting handler keeps Raise from hitting a null event after every subscriber
        /// leaves.
        /// </summary>
        private event Action<TRaiseParams> Raised = a => { };

        public ConditionalEventSource(Func<TRaiseParams, TEventParams, bool> validateFunc)
        {
            _validateFunc = validateFunc;
            _unsubscribeMap = new Dictionary<Action, Action>();
        }

        public void Subscribe(Action action, TEventParams parameters)
        {
            // Keyed by the action, so subscribing the same action twice throws from Add before
            // anything is attached.
            _unsubscribeMap.Add(action, () => Raised -= OnRaised);
            Raised += OnRaised;

            void OnRaised(TRaiseParams raiseParams)
            {
                if (_validateFunc(raiseParams, parameters))
                {
                    action();
                }
            }
        }

        public void Unsubscribe(Action action)
        {
            if (_unsubscribeMap.TryGetValue(action, out var unsubscribeAction))
            {
                unsubscribeAction();
                _unsubscribeMap.Remove(action);
            }
        }

        public void Raise(TRaiseParams raiseParams)
        {
            Raised(raiseParams);
        }
    }
}
