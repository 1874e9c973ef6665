using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.Common.Actions
{
    /// <summary>
    /// A base action without UI.
    /// Do not add or remove objects from this action because it builds once!
    /// </summary>
    public abstract class BaseAction : AbstractIntervalAction
    {
        private AbstractAction _action;

        public override void Begin()
        {
            // The inner action is built once and reused on later runs.
            if (_action == null) _action = Build();

            base.Begin();
            _action?.Begin();
        }

        public override void End()
        {
            _action?.End();
            base.End();
        }

        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            if (_action == null) return true;
            // The inner action is stepped with lastUpdateTime, not elapsedTime.
            _action.Step(lastUpdateTime);
            return _action.IsDone;
        }

        protected abstract AbstractIntervalAction Build();
    }
}
