// Stand-in for the Monosyne game engine: an interval action that runs a wrapped action until it is done.
namespace Monosyne.Actions.Interval
{
    /// <summary>Runs the wrapped action as an interval action; it is done when the wrapped action is.</summary>
    public class IntervalAction : AbstractIntervalAction
    {
        public IntervalAction(AbstractAction action)
        {
            Action = action;
        }


        public AbstractAction Action { get; }


        public override void Begin()
        {
            base.Begin();
            Action.Begin();
        }


        protected override bool Update(float elapsedTime, float lastUpdateTime) => Action.Step(lastUpdateTime);
    }
}
