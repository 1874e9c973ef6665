/*
 * Unlocks the teams feature state when teams are active in settings, the teams model is Unlocking,
 * and the bingo map scene is showing. Unlike the special-events lockers, it checks no lockable
 * item on the model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Events;
using BB.Features.Utils;
using Core.Utils;

namespace BB.Features.GradualUnlock.ItemLockers
{
    internal partial class TeamsItemLocker : IGradualUnlockItemLocker
    {
        private readonly ITeamsSettings _teamsSettings;
        private readonly IGradualUnlockRepository _repository;
        private readonly ITeamsFeatureStateHolder _teamsFeatureStateHolder;
        private readonly ISceneHolder _sceneHolder;
        private readonly ITeamsEventProducer _teamsEventProducer;

        public TeamsItemLocker(
            ITeamsSettings teamsSettings,
            IGradualUnlockRepository repository,
            ITeamsFeatureStateHolder teamsFeatureStateHolder,
            ISceneHolder sceneHolder,
            ITeamsEventProducer teamsEventProducer)
        {
            _teamsSettings = teamsSettings;
            _repository = repository;
            _teamsFeatureStateHolder = teamsFeatureStateHolder;
            _sceneHolder = sceneHolder;
            _teamsEventProducer = teamsEventProducer;
        }

        public Task TryUnlockAsync(CancellationToken token)
        {
            // Any failing condition returns a completed task, so the returned task is never null.
            if (!_teamsSettings.IsFeatureActive
                || !_repository.TryGet(GradualUnlockFeature.Teams, out var model)
                || model.State != GradualUnlockState.Unlocking
                || _sceneHolder.Scene != SceneType.BingoMap)
            {
                return Task.CompletedTask;
            }

            // Steps are chained in this order: first waiting for the badge, then the state
            // holder's unlock. Both steps receive the same token.
            return new Flow(token, nameof(TryUnlockAsync))
                .WithTask(() => WaitForBadgeReadyAsync(token))
                .WithTask(() => _teamsFeatureStateHolder.UnlockAsync(token))
                .Run();
        }
    }
}
