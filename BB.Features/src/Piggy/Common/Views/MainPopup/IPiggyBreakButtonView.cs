/*
 * A piggy data view that exposes a ButtonClicked event with no arguments.
 */
using System;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyBreakButtonView : IPiggyDataContentView
    {
        event Action ButtonClicked;
    }
}
