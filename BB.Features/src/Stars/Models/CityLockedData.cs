/*
 * Immutable holder of one bool, exposed through ILockedLabelElementData<bool>.
 */
namespace BB.Features.Stars.Models
{
    public class CityLockedData : ILockedLabelElementData<bool>
    {
        public CityLockedData(bool value)
        {
            Value = value;
        }
        public bool Value { get; }
    }
}
