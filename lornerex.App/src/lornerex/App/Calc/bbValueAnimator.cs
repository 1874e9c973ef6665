/*
 * Eases a displayed angle or map position toward a target on each call, closing a share of the
 * remaining gap given by speedKoef times secDelta.
 */
using lornerex.App.Calc;
using lornerex.App.Location;
using System.Linq;

namespace lornerex.App.Calc
{
    public class bbAngleAnimator
    {
        public float Value = 0;
        public float Animate(float currentValue, float secDelta, float speedKoef = 1.0f)
        {
            // A delta above 180 turns the other way, so 300 gives a1 = -60. A delta of exactly 180
            // leaves a1 at 0, so the value does not move. With a1 = 40, speedKoef 1 and secDelta
            // 0.1, Value moves 4 degrees.
            float delta = (float)bbAngle.AlignDegrees(currentValue - Value);
            float a1 = 0;
            if(delta < 180)
            {
                a1 = delta;
            }
            if(delta > 180)
            {
                a1 = -(360 - delta);
            }
            Value = (float)bbAngle.AlignDegrees(Value + (a1 * speedKoef * secDelta));
            return Value;
        }
    }

    public class bbCoordinatesAnimator
    {
        public bbCoordinates Value = bbCoordinates.INVALID;
        public bbCoordinates Animate(bbCoordinates currentValue, float secDelta, float speedKoef = 1.0f, float minDistance = 0.001f)
        {
            // The first valid target, and any invalid one, is taken over at once without
            // animation.
            if (!Value.IsValid)
            {
                Value = currentValue;
                return Value;
            }
            if (!currentValue.IsValid)
            {
                Value = currentValue;
                return Value;
            }

            var local = bbCoordinates.ToLocalPlane(Value, currentValue.Longitude, currentValue.Latitude);
            if (local.Length < minDistance)
            {
                Value = currentValue;
                return Value;
            }

            // At a distance of 10 with speedKoef 2 and secDelta 0.1, the step is 2. Once speedKoef
            // times secDelta reaches 1, the step covers the whole gap and Value snaps to the
            // target.
            float animDelta = local.Length * speedKoef;
            var locDir = local.Normalized();
            var localDeltaLen = local.Length;

            var localDelta = locDir * animDelta * secDelta;
            if (localDelta.Length >= localDeltaLen)
            {
                Value = currentValue;
                return Value;
            }
            var from = bbCoordinates.FromLocalPlane(Value, localDelta.X, localDelta.Y);
            Value = from;
            Value.Accuracy = currentValue.Accuracy;// не анимируем.
            return Value;
        }
    }
}
