/*
 * Declares a mode selector button with a click event, a write-only Disabled flag, grayed-out and
 * active looks, an arrow highlight and a visibility setter.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    using System;

    public interface IModeSelectorButtonComponent {
        event Action Clicked;

        bool Disabled {
            set;
        }

        void SetGrayedOut();

        void SetActive();

        void ShowArrowHighlight();

        void HideArrowHighlight();

        void SetVisible(bool isVisible);
    }
}
