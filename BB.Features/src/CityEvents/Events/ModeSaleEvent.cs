namespace BB.Features.CityEvents.Events
{
    /// <summary>
    /// A card sale of one mode: the percent off its bundles.
    /// </summary>
    public class ModeSaleEvent : CityEvent
    {
        public int mode_discount;
    }
}
