namespace BB.Features.Stars.Models
{
    /// <summary>
    /// The data of one element of a locked label, whatever its value.
    /// </summary>
    public interface ILockedLabelElementData
    {
    }


    /// <summary>
    /// Covariant in TValue, so it can be read as a label of a base value type.
    /// </summary>
    public interface ILockedLabelElementData<out TValue> : ILockedLabelElementData
    {
        TValue Value { get; }
    }
}
