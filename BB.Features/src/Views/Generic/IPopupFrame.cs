/*
 * Popup frame content view with a write-only title, swappable container content, a close button
 * that can be shown or hidden, and a CloseClicked event.
 */
using System;

using Monosyne.Scene.V3;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IPopupFrame : IContentView
    {
        event Action CloseClicked;

        string Title { set; }

        void SetContent(ContainerNode content);

        void RemoveContent();

        void ShowCloseButton();

        void HideCloseButton();
    }
}
