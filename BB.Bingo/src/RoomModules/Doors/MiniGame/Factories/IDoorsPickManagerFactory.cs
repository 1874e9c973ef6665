/*
 * Builds a multi-item pick manager over a list of buttons, driven by a mini-game timer, a time
 * limit in milliseconds and a frame pulse.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Factories
{
    public interface IDoorsPickManagerFactory
    {
        IMultiItemsPickManager Create(IReadOnlyList<ButtonNode> buttons, IMiniGameTimer timer, float timeMs,
            IFramePulse framePulse);
    }
}
