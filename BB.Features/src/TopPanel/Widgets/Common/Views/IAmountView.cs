/*
 * Collectible view with a write-only amount, more-in visibility and more-in time.
 */
using System;

namespace BB.Features.TopPanel.Widgets.Common.Views
{
    public interface IAmountView : ICollectibleView
    {
        long Amount { set; }
        bool MoreInVisible { set; }
        TimeSpan MoreIn { set; }
    }
}
