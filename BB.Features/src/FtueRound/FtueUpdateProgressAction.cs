/*
 * Wraps a float interpolation as an action. LinearInterpolation sets duration, range and a
 * per-value callback, and Begin then starts the inner animation. Each Update steps it with the
 * last update time and raises Updated once a step returns false.
 */
using System;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Utils;

namespace BB.Features.FtueRound
{
    public class FtueUpdateProgressAction : AbstractAction
    {
        private readonly InterpolateIntervalAction<float> _animation;

        public event Action Updated = () => { };

        /// <summary>
        ///     Constructor.
        /// </summary>
        public FtueUpdateProgressAction()
        {
            _animation = new InterpolateIntervalAction<float>();
        }

        public void LinearInterpolation(float time, float @from, float to, Action<float> action)
        {
            _animation.WithParameters(time, @from, to, MathHelper.LinearInterpolation);
            // Each call adds another ValueChange subscriber, so calling this twice invokes both
            // callbacks.
            _animation.ValueChange += action;
        }

        public override void Begin()
        {
            _animation.Begin();
            base.Begin();
        }

        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            bool result = _animation.Step(lastUpdateTime);
            if (!result)
            {  
                Updated();
            }

            return result;
        }
    }
}
