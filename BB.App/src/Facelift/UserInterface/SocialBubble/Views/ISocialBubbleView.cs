/*
 * Declares a clickable social bubble view exposing its control, its Rectangle bounds, a read-only
 * InitialPosition and a settable Position.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.App.Facelift.UserInterface.SocialBubble.Views
{
    public interface ISocialBubbleView : IContentView
    {
        event Action Clicked;
        
        ISocialBubbleControl Control { get; }
        
        Rectangle Bounds { get; }
        
        Vector2D InitialPosition { get; }
        
        Vector2D Position { get; set; }
    }
}
