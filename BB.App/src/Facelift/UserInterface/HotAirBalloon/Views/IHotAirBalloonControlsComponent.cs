/*
 * Declares the hot air balloon controls: Swiped reports a SwipeDirection, each arrow is shown or
 * hidden on its own, page dots take a count and an active index, scene nodes enter or leave a
 * swipe container, and a red dot takes string text.
 */
using System;
using Monosyne.Input;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.HotAirBalloon.Views
{
    public interface IHotAirBalloonControlsComponent
    {
        event Action<SwipeDirection> Swiped;

        int MaxDotsOnPageNumber { get; }

        void ShowRightArrow();
        void ShowLeftArrow();

        void HideRightArrow();
        void HideLeftArrow();

        void ShowPagesDots(int count);

        void SetActiveDotByIndex(int index);

        void AddContentToSwipeContainer(AbstractNode node);
        void RemoveContentFromSwipeContainer(AbstractNode node);

        void ShowRedDotNotification();
        void HideRedDotNotification();
        void SetRedDotNotificationText(string value);
    }
}
