namespace BB.Features.CityEvents.Events
{
    /// <summary>
    /// A card sale: the percent off each of the four card prices.
    /// </summary>
    public class CardSaleEvent : CityEvent
    {
        public int card_discount1;
        public int card_discount2;
        public int card_discount3;
        public int card_discount4;
    }
}
