using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.Trivia.MiniGame
{
    /// <summary>
    /// One pick among the answer buttons within the tier's time limit; each button is an item
    /// whose index is the button's id, and the timer view shows the countdown and its warning.
    /// </summary>
    internal class TriviaPickAnswersManagerFactory : ITriviaPickAnswersManagerFactory
    {
        public IMultiItemsPickManager Create(IReadOnlyList<ITriviaMiniGameAnswerButton> answerButtons, IWarningTimerView timerView, int timeMs, IFramePulse framePulse)
        {
            var selectionItems = answerButtons
                .Select(button => new ItemSelection(button.Id, button.ButtonNode))
                .ToList();

            var picksManager = new MultiItemsPickManager(1, selectionItems);
            var timer = new MiniGameTimerWithView(timerView);
            return new MultiItemsAutoPickManagerDecorator(timeMs, picksManager, timer, framePulse, 0);
        }
    }
}
