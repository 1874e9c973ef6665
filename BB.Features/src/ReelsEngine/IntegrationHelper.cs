/*
 * Computes the distance covered by a velocity interpolation and memoizes it. It sums the Y
 * velocity at each fixed step until the interpolation finishes. Results are cached per pair of
 * interpolator and step, so a later request with an equal pair skips the stepping.
 */
using System.Collections.Generic;
using BB.Features.ReelsEngine.Components;

namespace BB.Features.ReelsEngine
{
    /// <summary>
    /// Cache key pairing an interpolator with a step size; equality defers to the interpolator's
    /// own Equals plus an exact float comparison of the step.
    /// </summary>
    internal class InterpolationPair : System.IEquatable<InterpolationPair>
    {
        public VelocityInterpolation Interpolator;
        public float Step;

        public InterpolationPair(VelocityInterpolation interpolator, float step)
        {
            Interpolator = interpolator;
            Step = step;
        }

        public bool Equals(InterpolationPair obj)
        {
            return obj != null && 
                   Interpolator.Equals(obj.Interpolator) && 
                   Step == obj.Step;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as InterpolationPair);
        }

        public override int GetHashCode()
        {
            // Shifts the interpolator hash left by four and ors in the step scaled by 10000 and
            // truncated, so a step of 0.016 contributes 160.
            return (Interpolator.GetHashCode() << 4) | (int) (Step * 10000f);
        }
    }
    
    /// <summary>
    /// Helper for calculate integral of velocity interpolation
    /// </summary>
    public class IntegrationHelper
    {
        private readonly Dictionary<InterpolationPair, float> _integrationCache;

        public IntegrationHelper()
        {
            _integrationCache = new Dictionary<InterpolationPair, float>();
        }

        public float Integrate(VelocityInterpolation interpolator, float step)
        {
            float result;
            var interpolationKey = new InterpolationPair(interpolator, step);
            // On a miss the interpolator is run to completion before the result is stored.
            if (!_integrationCache.TryGetValue(interpolationKey, out result))
            {
                result = IntegrateInternal(interpolator, step);
                _integrationCache.Add(interpolationKey, result);
            }

            return result;
        }

        private static float IntegrateInternal(VelocityInterpolation interpolator, float step)
        {
            float distance = 0.0f;
            // Steps the given interpolator until IsDone, so it ends up finished; one that is
            // already done gives 0.
            while (!interpolator.IsDone)
            {
                interpolator.Step(step);
                distance += interpolator.Value.Y;
            }

            // The summed velocities times the step give a rectangle-rule area: Y values 1, 2 and 3
            // with step 0.5 give 6 × 0.5 = 3.
            return distance * step;
        }
    }
}
