/*
 * Declares cancellable asynchronous loading of a content view by int id, returned as an
 * OperationResult.
 */
using BB.Assets;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame
{
    internal interface ITriviaQuestionsViewsLoader
    {
        Task<OperationResult<IContentView>> LoadAsync(int id, CancellationToken token);
    }
}
