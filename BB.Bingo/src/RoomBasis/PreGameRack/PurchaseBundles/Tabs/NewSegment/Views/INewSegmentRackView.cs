/*
 * Declares a new segment rack with a close event and setters for level, card cost, and XP, coins
 * and credits payouts, all passed as long values.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment.Views {
    using System;

    using BB.Assets;

    using ContentSystem.Scenes;

    public interface INewSegmentRackView : IContentView, IDisposableOwner {
        event Action CloseClicked;

        void SetLevel(long level);

        void SetCardCost(long cost);

        void SetXpPayouts(long amount);

        void SetCoinsPayouts(long amount);

        void SetCreditsPayouts(long amount);
    }
}
