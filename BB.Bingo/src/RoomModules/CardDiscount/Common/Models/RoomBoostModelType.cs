namespace BB.Bingo.RoomModules.CardDiscount.Common.Models
{
    /// <summary>
    /// Room boosts by their boost type number; CardDiscountModule casts a boost's type to it and
    /// handles only the card discount boost (BoostType.CardDiscount, 152).
    /// </summary>
    internal enum RoomBoostModelType
    {
        Discount25 = 152
    }
}
