/*
 * Describes how big a control wants to be, as a mode with a preferred value and Min–Max bounds,
 * plus the constraint type that layout passes to Measure.
 */
namespace lornerex.App.UI
{
    public class uiSizeRequest
    {                
        public float Min { get; set; } = 16;
        public float Max { get; set; } = float.MaxValue;
        public uiSizeMode Mode { get; set; }
        //-------------------------------------------------------------------
        // Min and Max are widened to include the assigned value
        public float Value
        {
            get => _value;
            set
            {
                // Example: with the default Min of 16, setting Value to 10 lowers Min to 10, so
                // the value never falls outside the range.
                if (Min > value) Min = value;
                if (Max < value) Max = value;
                _value = value;
            }
        }

        private float _value = 100;

        //-------------------------------------------------------------------
        // Practical methods
        //-------------------------------------------------------------------
        public void SetConstant(float value, float min = 16 , float max = float.MaxValue)
        {
            Mode = uiSizeMode.Constant;
            // Min and Max are set before Value so the widening in Value applies last;
            // SetConstant(10) therefore ends with Min 10, not 16.
            Min = min;
            Max = max;
            Value = value;
        }
    } // end of uiSizeRequest

    public readonly record struct uiSizeRequestSnapshot(
    float Min,
    float Value,
    float Max,
    uiSizeMode Mode);

    public struct uiSizeConstraint
    {
        public float Value { get; set; }
        public bool Auto { get; }

        public uiSizeConstraint(float value, bool auto = false)
        {
            Value = value;
            Auto = auto;
        }

        /// <summary>
        /// Auto constraints carry Value 0; ToString shows one as "0(True)".
        /// </summary>
        public static uiSizeConstraint AutoSize => new uiSizeConstraint(0, true);

        public override string ToString()
        {
            return Value.ToString() + "(" + Auto.ToString() +  ")" ;
        }

    } // end of uiSizeConstraint
}
