/*
 * Declares one featured boat that hosts swappable content and a badge, raises Clicked, exposes its
 * width and visibility, and takes move, slow-down and stop commands.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Featured.Views
{
    public interface IFeaturedBoatComponent
    {
        event Action Clicked;

        int Width { get; }
        bool Visible { get; set; }

        void SetFeaturedContent(IContentView content);
        IContentView RemoveFeaturedContent();
        void Move();
        void SlowDown();
        void Stop();
        void SetBadge(IContentView content);
    }
}
