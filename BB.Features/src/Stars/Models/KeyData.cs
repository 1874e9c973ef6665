/*
 * Immutable holder of one bool exposed through ILockedLabelElementData<bool>.
 */
namespace BB.Features.Stars.Models
{
    public class KeyData : ILockedLabelElementData<bool>
    {
        public KeyData(bool value)
        {
            Value = value;
        }
        public bool Value { get; }
    }
}
