/*
 * Declares cancellable asynchronous creation of answer button views from a read-only list of
 * question options, returned as an OperationResult holding a read-only list of buttons.
 */
using BB.Bingo.RoomModules.Trivia.Common.Models;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame
{
    internal interface ITriviaAnswersButtonsViewsFactory
    {
        Task<OperationResult<IReadOnlyList<ITriviaMiniGameAnswerButton>>> CreateAsync(IReadOnlyList<TriviaQuestionModel.Option> questionOptions, CancellationToken token);
    }
}
