/*
 * Adapts an answer button into a selection item: the base gets the id and the button's node, and
 * the button itself stays reachable.
 */
using BB.Bingo.Common.Managers.Picks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    internal class TriviaAnswerSelectionItem : ItemSelection
    {
        public readonly ITriviaMiniGameAnswerButton AnswerButton;

        public TriviaAnswerSelectionItem(
            int id, 
            ITriviaMiniGameAnswerButton answerButtonr
        ) : base(id, answerButtonr.ButtonNode)
        {
            AnswerButton = answerButtonr;
        }
    }
}
