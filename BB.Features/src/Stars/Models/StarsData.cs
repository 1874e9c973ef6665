/*
 * Immutable holder of one long exposed through ILockedLabelElementData<long>.
 */
namespace BB.Features.Stars.Models
{
    public class StarsData : ILockedLabelElementData<long>
    {
        public StarsData(long value)
        {
            Value = value;
        }
        public long Value { get; }
    }
}
