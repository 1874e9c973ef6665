using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Factories
{
    /// <summary>
    /// One pick among a world's doors (as TriviaPickAnswersManagerFactory picks one answer): each
    /// door button is an item by its index, and when the time runs out a door is picked for the
    /// player.
    /// </summary>
    internal class DoorsPickManagerFactory : IDoorsPickManagerFactory
    {
        public IMultiItemsPickManager Create(IReadOnlyList<ButtonNode> buttons, IMiniGameTimer timer, float timeMs,
            IFramePulse framePulse)
        {
            var selectionItems = buttons.Select((button, index) => new ItemSelection(index, button)).ToList();
            var picksManager = new MultiItemsPickManager(1, selectionItems);
            return new MultiItemsAutoPickManagerDecorator((int)timeMs, picksManager, timer, framePulse, 0);
        }
    }
}
