/*
 * Maps binding tags to factories that turn a string into an interval action. Callers register
 * factories first and look them up by tag later.
 */
using System;
using System.Collections.Generic;
using BB.Features.ErrorHandling.ErrorReporter;
using Monosyne.Actions.Interval;

namespace BB.Features.UiActions
{
    public class FuncActionsBuildingContext
    {
        private readonly Dictionary<string, Func<string, AbstractIntervalAction>> _bindings = new Dictionary<string, Func<string, AbstractIntervalAction>>();

        public void Register(string bindingTag, Func<string, AbstractIntervalAction> createAction)
        {
            // Dictionary.Add throws ArgumentException if the tag is already present, so each tag
            // can be registered only once.
            _bindings.Add(bindingTag, createAction);
        }

        public ErrorContextBase ErrorContext { get; set; }

        public bool TryGetRegistration(string bindingTag, out Func<string, AbstractIntervalAction> createAction)
        {
            // Returns false, with a null factory, when the tag was never registered.
            return _bindings.TryGetValue(bindingTag, out createAction);
        }
    }
}
