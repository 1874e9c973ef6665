/*
 * Gives the screen padding rectangle, whether padding is available, and an event raised when it
 * changes.
 */
using System;
using Monosyne;

namespace BB.Device
{
    public interface IScreenInfo
    {
        event Action PaddingChanged;

        Rectangle Padding { get; }
        bool IsPaddingAvailable { get; }
    }
}
