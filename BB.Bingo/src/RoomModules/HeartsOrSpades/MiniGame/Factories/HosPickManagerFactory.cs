/*
 * Turns the given buttons into numbered item selections and places them in a pick manager. That
 * manager is wrapped in an auto-pick decorator, which receives the time limit, the timer and the
 * frame pulse.
 */
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Timer;
using System.Collections.Generic;
using System.Linq;
using Core;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Factories
{
    internal class HosPickManagerFactory : IHosPickManagerFactory
    {
        private const int AutoPicksDelayMs = 0;

        public IMultiItemsPickManager Create(IReadOnlyList<ButtonNode> buttons, IMiniGameTimer timer,
            int timeMs, IFramePulse framePulse)
        {
            // The lambda captures and increments the counter, and ToArray enumerates once, so the
            // buttons get ids 0, 1, 2 and so on in list order.
            var index = 0;
            var itemSelections = buttons.Select(b => new ItemSelection(index++, b)).ToArray();
            return new MultiItemsAutoPickManagerDecorator(timeMs, 
                new MultiItemsPickManager(1, itemSelections), timer, framePulse,
                AutoPicksDelayMs);
        }
    }
}
