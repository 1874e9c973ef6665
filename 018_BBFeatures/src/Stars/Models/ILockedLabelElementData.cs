namespace BB.Features.Stars.Models
{
    /// <summary>
    /// Covariant in TValue, so it can be read as a label of a base value type.
    /// </summary>
    public interface ILockedLabelElementData<out TValue> : ILockedLabelElementData
    {
        TValue Value { get; }
    }
}
