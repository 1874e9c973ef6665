/*
 * Try-pattern access to a single promo, returned through an out parameter.
 */
namespace BB.Bingo.Room.Common.Promo
{
    internal interface IBingoRoomPromoProvider
    {
        bool TryGetPromo(out IPromo promo);
    }
}
