namespace BB.Features.CityEvents.Events
{
    /// <summary>
    /// A promo event of a type the client has no payload of its own for: the asset of its badge.
    /// </summary>
    public class PromoEvent : CityEvent
    {
        public string asset;
    }
}
