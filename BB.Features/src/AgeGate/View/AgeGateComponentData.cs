/*
 * Pairs a picker entry's numeric value with the text shown for it.
 */
namespace BB.Features.AgeGate.View
{
    public class AgeGateComponentData
    {
        public readonly int Value;
        public readonly string Text;

        public AgeGateComponentData(int value, string text)
        {
            Value = value;
            Text = text;
        }
    }
}
