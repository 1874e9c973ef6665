/*
 * Loads a trivia question's image as a plain content view, addressed by its question image id.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.Trivia.MiniGame
{
    /// <summary>
    /// Loads a question's picture by its id: its remote bundle is registered first, then the
    /// scene is created from the question's path.
    /// </summary>
    internal class TriviaQuestionsViewsLoader : ITriviaQuestionsViewsLoader
    {
        private readonly ITriviaPathsResolver _pathsResolver;
        private readonly ITriviaRemoteResoucesBundlesContainer _bundlesContainer;
        private readonly ICreateResourceCommand _createResourceCommand;

        public TriviaQuestionsViewsLoader(
            ITriviaPathsResolver pathsResolver,
            ITriviaRemoteResoucesBundlesContainer bundlesContainer,
            ICreateResourceCommand createResourceCommand)
        {
            _pathsResolver = pathsResolver;
            _bundlesContainer = bundlesContainer;
            _createResourceCommand = createResourceCommand;
        }

        public Task<OperationResult<IContentView>> LoadAsync(int id, CancellationToken token)
        {
            // Registration runs synchronously, before the load starts, so the bundle is known when
            // the resource command resolves the path. It runs even when the token is already
            // cancelled.
            _bundlesContainer.RegisterByQuestionImageId(id);
            return _createResourceCommand.ExecuteAsync<IContentView>(_pathsResolver.ResolveQuestionImagePath(id), DownloadSettings.Default, token);
        }
    }
}
