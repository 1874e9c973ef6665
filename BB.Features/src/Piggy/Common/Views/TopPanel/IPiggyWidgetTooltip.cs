/*
 * A tooltip and piggy data view that raises Hidden.
 */
using BB.UI.Controls;
using System;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    public interface IPiggyWidgetTooltip : ITooltip, IPiggyDataContentView
    {
        event Action Hidden;
    }
}
