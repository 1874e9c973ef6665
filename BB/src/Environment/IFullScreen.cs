/*
 * Full screen mode: availability, a settable enabled flag and a change event with a bool argument.
 */
using System;

namespace BB.Environment
{
    public interface IFullScreen
    {
        event Action<bool> ModeChanged;

        bool IsAvailable { get; }
        bool IsEnabled { get; set; }
    }
}
