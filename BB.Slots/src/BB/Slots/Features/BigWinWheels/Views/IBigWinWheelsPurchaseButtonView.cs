/*
 * Contract for a purchase button content view that raises a parameterless event when clicked.
 */
using System;
using BB.Assets;

namespace BB.Slots.Features.BigWinWheels.Views
{
    public interface IBigWinWheelsPurchaseButtonView : IContentView
    {
        event Action Clicked;
    }
}
