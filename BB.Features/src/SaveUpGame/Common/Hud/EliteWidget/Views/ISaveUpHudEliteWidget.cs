/*
 * A content view that raises Clicked, is switched by Enable and Disable, and supplies an animation
 * action.
 */
using System;
using BB.Assets;
using Monosyne.Actions;

namespace BB.Features.SaveUpGame.Common.Hud.EliteWidget.Views;

public interface ISaveUpHudEliteWidget : IContentView
{
    event Action Clicked;

    AbstractAction GetAnimationAction();
    void Enable();
    void Disable();
}
