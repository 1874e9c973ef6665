/*
 * Base side panel button: raises Clicked and can be hidden.
 */
using System;
using BB.Assets;

namespace BB.App.Panels.Side.Views
{
    public interface IOpenPanelButtonView : IContentView
    {
        event Action Clicked;

        bool Hidden { set; }
    }
}
