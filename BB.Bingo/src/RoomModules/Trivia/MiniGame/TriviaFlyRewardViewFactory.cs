/*
 * Creates the flying reward view for a trivia reward, and only for credits. A view is loaded only
 * when the path resolves for the type and the type is Credits; otherwise an empty result comes
 * back and nothing is loaded.
 */
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame {
    internal class TriviaFlyRewardViewFactory : ITriviaFlyRewardViewFactory {
        private readonly ITriviaPathsResolver _triviaPathsResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        
        public TriviaFlyRewardViewFactory(
            ITriviaPathsResolver triviaPathsResolver,
            ICreateResourceCommand createResourceCommand
        ) {
            _triviaPathsResolver = triviaPathsResolver;
            _createResourceCommand = createResourceCommand;
        }

        public async Task<OperationResult<ITriviaFlyRewardView>> CreateAsync(RewardType type, CancellationToken token) {
            // The path is resolved before the type is checked, so the resolver runs for every
            // reward type even though only Credits goes on to a load.
            if (_triviaPathsResolver.TryResolveFlyRewardPath(type, out var path) && RewardType.Credits == type) {
                var view = await _createResourceCommand.ExecuteAsync<IFlyCreditsRewardView>(path, DownloadSettings.Default, token);
                // A load whose result is not completed gives the same empty result as an
                // unsupported type.
                if (view.IsCompleted) {
                    return new OperationResult<ITriviaFlyRewardView>(view.Result);
                }
            }
            
            return new OperationResult<ITriviaFlyRewardView>();
        }
    }
}
