/*
 * Two purchase flows with explicit values zero and one.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.Common {
    internal enum PurchaseCardsTypes {
        PurchaseCards = 0,
        PurchaseBundles = 1,
    }
}
