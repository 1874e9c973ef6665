/*
 * Declares a clickable meta event widget view with a red dot shown, hidden and given string text,
 * a countdown shown, hidden, set or expired, and an integer available-item setter.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views
{
    public interface IMetaEventWidgetView : IContentView
    {
        void ShowRedDotNotification();
        void HideRedDotNotification();

        void SetRedDotNotificationValue(string value);

        void ShowCountdown();
        void HideCountdown();
        void SetCountdownValue(string value);
        void ExpireCountdown();
        void SetAvailableItem(int availableItem);

        event Action Clicked;
    }
}
