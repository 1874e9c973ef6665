/*
 * Defers building an action until start. Each Begin asks the factory for a new inner action and
 * begins it. Updates step it until it reports done, and End ends it.
 */
using System;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.MonosyneExt.Actions
{
    public class LazyAction : AbstractIntervalAction
    {
        private readonly Func<AbstractAction> _actionFactory;
        private AbstractAction _action;

        public LazyAction(Func<AbstractAction> actionFactory)
        {
            _actionFactory = actionFactory;
        }

        public override void Begin()
        {
            base.Begin();
            // The factory is called on every Begin, so a rerun gets a fresh inner action.
            _action = _actionFactory();
            _action.Begin();
        }

        public override void End()
        {
            // _action is still null if End comes before any Begin.
            _action?.End();
            base.End();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            _action.Step(lastupdatetime);
            return _action.IsDone;
        }
    }
}
