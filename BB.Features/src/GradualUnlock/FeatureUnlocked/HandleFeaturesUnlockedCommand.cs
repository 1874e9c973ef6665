/*
 * Runs the unlock sequence for a batch of features. Features not in the repository are dropped and
 * the rest are resolved to their models. Those models are then marked Unlocking and shown one by
 * one through the single-feature command. Finally every item locker is asked to try unlocking its
 * items. The lockers shown only act on models in the Unlocking state, which is why the state is
 * set before they are called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.ItemLockers;
using BB.Features.GradualUnlock.Model;
using Core.Utils;
using BB.Utils;

namespace BB.Features.GradualUnlock.FeatureUnlocked
{
    internal class HandleFeaturesUnlockedCommand : IHandleFeaturesUnlockedCommand
    {
        private readonly IHandleFeatureUnlockedCommand _handleFeatureUnlockedCommand;
        private readonly IGradualUnlockRepository _repository;
        private readonly IGradualUnlockItemLocker[] _gradualUnlockItemLockers;

        public HandleFeaturesUnlockedCommand(
            IHandleFeatureUnlockedCommand handleFeatureUnlockedCommand,
            IGradualUnlockRepository repository,
            IGradualUnlockItemLocker[] gradualUnlockItemLockers)
        {
            _handleFeatureUnlockedCommand = handleFeatureUnlockedCommand;
            _repository = repository;
            _gradualUnlockItemLockers = gradualUnlockItemLockers;
        }

        public Task ExecuteAsync(
            IEnumerable<GradualUnlockFeature> features,
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Contains is checked before Get because the repository's Get uses the dictionary
            // indexer, which throws for a feature that was never collected. ToArray runs the
            // lookups once, so every step works on the same model instances.
            var featureModels = features
                .Where(f => _repository.Contains(f))
                .Select(f => _repository.Get(f))
                .ToArray();

            // The steps are chained in this order: set state, show popups, then try item unlocks;
            // the token and the command name are passed to the flow.
            return new Flow(token, nameof(HandleFeaturesUnlockedCommand))
                .WithVoid(() => SetUnlockingState(featureModels))
                .WithTask(() => HandleUnlockAsync(featureModels, controller, viewContext, token))
                .WithTask(() => TryUnlockItemsAsync(token))
                .Run();
        }

        private async Task HandleUnlockAsync(
            IEnumerable<GradualUnlockModel> models,
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Features are handled one at a time, each popup awaited before the next. A
            // cancellation after any feature skips the remaining ones.
            foreach (var model in models)
            {
                await _handleFeatureUnlockedCommand.ExecuteAsync(model, controller, viewContext, token);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        private static void SetUnlockingState(IEnumerable<GradualUnlockModel> models) =>
            models.ForEach(m => m.State = GradualUnlockState.Unlocking);

        /// <summary>
        /// All lockers are started together and awaited as a group. Each locker checks its own
        /// feature, state and scene conditions and returns at once when they do not hold.
        /// </summary>
        private Task TryUnlockItemsAsync(CancellationToken token) => Task.WhenAll(_gradualUnlockItemLockers.Select(m => m.TryUnlockAsync(token)));
    }
}
