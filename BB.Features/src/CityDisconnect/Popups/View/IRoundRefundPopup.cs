/*
 * Declares the refund popup, which resolves with Unit and shares the round result base. It raises
 * Clicked and takes a mode, footer text and visibility, and a credit sum. It also exposes a puzzle
 * switcher holder and can show a spinner within a view context.
 */
using System;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Features.CityDisconnect.Popups.View
{
    public interface IRoundRefundPopup : IContentViewWithResult<Monosyne.Unit>, IRoundResultPopupBase
    {
        event Action Clicked;
        
        RoundRefundPopupMode PopupMode { set; }
        string FooterText { set; }
        bool FooterVisibility { set; }
        long CreditsSum { set; }
        ContainerNode CollectionPuzzleSwitcherHolder { get; }

        IDisposable ShowSpinner(Controllers.IViewContext context);
    }
}
