/*
 * Factory contract that builds a multi-item pick manager from buttons, a mini-game timer, a time
 * in milliseconds and a frame pulse.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Factories
{
    internal interface IHosPickManagerFactory
    {
        IMultiItemsPickManager Create(IReadOnlyList<ButtonNode> buttons, 
            IMiniGameTimer timer,
            int timeMs,
            IFramePulse framePulse);
    }
}
