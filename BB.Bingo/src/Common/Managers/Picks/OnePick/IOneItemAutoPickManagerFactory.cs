/*
 * Builds a one-item auto-pick manager from a pick count, a button, a timer with a duration in
 * milliseconds, and a frame pulse.
 */
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.Common.Managers.Picks.OnePick
{
    public interface IOneItemAutoPickManagerFactory
    {
        IOneItemAutoPickManager Create(int totalPicks, AbstractButtonNode button, IMiniGameTimer timer, int timeMs,
            IFramePulse framePulse);
    }
}
