/*
 * Declares a clickable anchors view shown with an AnimationDirection and hidden without one.
 */
using System;
using BB.Assets;
using BB.Features.Views;
using ContentSystem.Scenes;

namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandAnchorsView : IContentView
    {
        event Action Clicked;

        void Show(AnimationDirection direction);
        void Hide();
    }
}
