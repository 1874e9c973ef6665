using System;

namespace BB.Features.Utils.Input
{
    public interface IInputListener
    {
        /// <summary>
        /// Disposing the returned handle removes the registration; callback is optional and may be
        /// null.
        /// </summary>
        IDisposable Register(InputListenerStrategy strategy, InputListenerEventType events = InputListenerEventType.Any, Action callback = null);
    }

    public enum InputListenerStrategy
    {
        Propagate,
        Ignore,
        // The legacy map's city unlock animator (BB.App Map/Bingo) registers these.
        Preview,
        Active
    }

    /// <summary>
    /// None is 1, not 0, so it is a flag of its own and tests such as (x &amp; None) != 0 behave
    /// like any other flag. Any is uint.MaxValue, which sets every bit, so it matches every flag.
    /// </summary>
    [Flags]
    public enum InputListenerEventType : uint
    {
        None = 1,
        Move = 2,
        Touch = 4,
        Wheel = 8,
        Gesture = 16,
        Any = uint.MaxValue,
        // The legacy map's city unlock animator (BB.App Map/Bingo) listens for these.
        TapClick = 32,
        Unlock = 64
    }
}
