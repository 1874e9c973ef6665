/*
 * Switches a view into view-only mode, either now or from a given time.
 */
using System;

namespace BB.Features.Albums.Common.Layout.Common.Views
{
    public interface IViewOnlyView
    {
        void SetViewOnlyMode();
        void SetViewOnlyModeIn(DateTime time);
    }
}
