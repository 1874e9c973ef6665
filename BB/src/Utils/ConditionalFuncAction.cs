/*
 * Runs the wrapped action only when the condition returns true at the moment DoFunction is called;
 * doActionOnEnd goes to the base unchanged.
 */
using System;
using Monosyne.Actions;

namespace BB.Utils
{
    public class ConditionalFuncAction: FuncAction
    {
        private readonly Func<bool> _condition;

        public ConditionalFuncAction(Action action, Func<bool> condition, bool doActionOnEnd = true)
            : base(action, doActionOnEnd)
        {
            _condition = condition;
        }

        protected override void DoFunction()
        {
            if (_condition())
            {
                Action();
            }
        }
    }
}
