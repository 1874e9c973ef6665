/*
 * Runs two actions side by side. The main action decides when this one finishes. The trigger
 * action acts as a timer whose first completion calls a callback with the main action. Begin and
 * End are passed to both, and both are exposed as inner actions.
 */
using System;
using System.Collections.Generic;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.MonosyneExt.Actions
{
    public class TriggeredAction : AbstractIntervalAction
    {
        private readonly AbstractIntervalAction _mainAction;
        private readonly AbstractIntervalAction _triggerAction;
        private readonly Action<AbstractIntervalAction> _onTrigger;
        private bool _isTriggerFired;

        public TriggeredAction(AbstractIntervalAction mainAction,
            AbstractIntervalAction triggerAction,
            Action<AbstractIntervalAction> onTrigger)
        {
            _mainAction = mainAction;
            _triggerAction = triggerAction;
            _onTrigger = onTrigger;
        }

        public override void Begin()
        {
            // The flag is reset on every Begin, so the callback can fire again on a rerun.
            _isTriggerFired = false;
            _mainAction.Begin();
            _triggerAction.Begin();
            base.Begin();
        }

        public override void End()
        {
            _mainAction.End();
            _triggerAction.End();
            base.End();
        }

        public override IReadOnlyList<AbstractAction> GetInnerActions()
        {
            return new AbstractIntervalAction[]
            {
                _mainAction,
                _triggerAction
            };
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            // The trigger is stepped first on every update, even after it has fired, and the
            // callback runs before the main action's step in the same update. The flag limits the
            // callback to one call per run.
            if (_triggerAction.Step(lastupdatetime) && !_isTriggerFired)
            {
                _isTriggerFired = true;
                _onTrigger(_mainAction);
            }

            return _mainAction.Step(lastupdatetime);
        }
    }
}
