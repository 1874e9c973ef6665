/*
 * Holds a sequence open until Skip is set true. It never ends by itself and never clears Skip.
 */
using Monosyne.Actions.Interval;

namespace BB.MonosyneExt.Actions
{
    public class WaitAction : AbstractIntervalAction
    {
        public bool Skip { get; set; }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            return Skip;
        }
    }
}
