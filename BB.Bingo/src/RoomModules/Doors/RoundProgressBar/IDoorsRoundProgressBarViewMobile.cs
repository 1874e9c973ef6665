/*
 * Internal mobile round progress bar adding collapsible behaviour and a Clicked event.
 */
using System;
using BB.Bingo.Common.Views;

namespace BB.Bingo.RoomModules.Doors.RoundProgressBar
{
    internal interface IDoorsRoundProgressBarViewMobile : IDoorsRoundProgressBarView, ICollapsibleView
    {
        event Action Clicked;
    }
}
