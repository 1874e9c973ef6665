/*
 * Immutable holder of one bool, exposed through ILockedLabelElementData<bool>.
 */
namespace BB.Features.Stars.Models
{
    public class CityCompletedData : ILockedLabelElementData<bool>
    {
        public CityCompletedData(bool value)
        {
            Value = value;
        }
        
        public bool Value { get; }
    }
}
