/*
 * Declares a factory of game timers built from a time span, either plain or repeatable, and
 * optionally bound to a given frame pulse.
 */
using System;
using Monosyne;
using Monosyne.Tools;

namespace BB.Features.Utils
{
    public interface IGameTimerFactory
    {
        IGameTimer Create(TimeSpan span);
        IGameTimer Create(TimeSpan span, IFramePulse framePulse);
        IGameTimer CreateRepeatable(TimeSpan span);
        IGameTimer CreateRepeatable(TimeSpan span, IFramePulse framePulse);
    }
}
