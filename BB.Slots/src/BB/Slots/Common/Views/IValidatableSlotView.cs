namespace BB.Slots.Common.Views
{
    /// <summary>
    /// Exposes only an IsValid flag. Unlike most view interfaces here, it does not extend
    /// ISlotCityView.
    /// </summary>
    public interface IValidatableSlotView
    {
        bool IsValid { get; }
    }
}
