/*
 * Mobile pre-round progress bar adding collapsible behaviour and a Clicked event.
 */
using System;
using BB.Bingo.Common.Views;


namespace BB.Bingo.RoomModules.Doors.PreRoundProgressBar
{
    public interface IDoorsPreRoundProgressBarViewMobile : IDoorsPreRoundProgressBarView, ICollapsibleView
    {
        event Action Clicked;
    }
}
