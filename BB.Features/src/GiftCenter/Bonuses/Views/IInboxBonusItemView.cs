/*
 * Inbox bonus row with setters for images, message and expiration, a read-write BonusId, and a way
 * to disable the accept button. Accepted passes the view itself, so one handler can tell rows
 * apart.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.GiftCenter.Bonuses.Views {
    public interface IInboxBonusItemView : IContentView, IDisposableOwner {
        event Action<IInboxBonusItemView> Accepted;
        string BonusId { get; set; }
        void SetGiftImage(string giftImage);
        void SetGiftSenderImage(string giftSenderImage);
        void SetGiftMessage(string giftMessage);
        void SetGiftExpiration(DateTime expirationDate);
        void DisableButtonAccept();
    }
}
