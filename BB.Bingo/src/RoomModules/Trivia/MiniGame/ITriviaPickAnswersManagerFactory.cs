/*
 * Declares creation of a multi-item pick manager from answer buttons, a warning timer view, a
 * millisecond time value and a frame pulse.
 */
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using Monosyne;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Trivia.MiniGame
{
    internal interface ITriviaPickAnswersManagerFactory
    {
        IMultiItemsPickManager Create(IReadOnlyList<ITriviaMiniGameAnswerButton> answerButtons, IWarningTimerView timerView, int timeMs, IFramePulse framePulse);
    }
}
