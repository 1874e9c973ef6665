/*
 * Loads Daub By Color views as downloaded resources with default download settings, each at a path
 * from the path resolver. Single views go through CreateAsync. Counted sets go through
 * CreateManyAsync, which builds one creation task per index and hands them to
 * TransactionsFacade.CreateAllOrDisposeAsync. The fly effect views are the only set that is
 * configured after creation, using the selected mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    /// <summary>
    /// Creates the Daub By Color views from the skin's downloaded resources, at the paths the path
    /// resolver gives; a set of views is created whole or not at all.
    /// </summary>
    internal class DaubByColorViewsFactory : IDaubByColorViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDaubByColorPathResolver _pathResolver;

        public DaubByColorViewsFactory(ICreateResourceCommand createResourceCommand, IDaubByColorPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public async Task<IOperationResult<IDaubByColorRoundSideBarView>> CreateRoundSideBarViewAsync(CancellationToken token)
        {
            return await CreateAsync<IDaubByColorRoundSideBarView>(_pathResolver.ResolveRoundSideBarViewPath(), token);
        }

        /// <summary>
        /// All daub views share one path; countDaubs only sets how many copies of that one resource
        /// are created.
        /// </summary>
        public Task<IOperationResult<IDaubByColorDaubAnimView[]>> CreateDaubViewsAsync(int countDaubs, CancellationToken token)
        {
            return CreateManyAsync<IDaubByColorDaubAnimView>(countDaubs, _ => _pathResolver.ResolveDaubAnimViewPath(), token);
        }

        public Task<IOperationResult<IDaubByColorFlyItemView[]>> CreateFlyDaubViewsAsync(int countDaubs, int itemId, CancellationToken token)
        {
            // The path depends on itemId but not on the index, so every fly view of one call uses
            // the same resource.
            return CreateManyAsync<IDaubByColorFlyItemView>(countDaubs, _ => _pathResolver.ResolveFlyDaubViewPath(itemId), token);
        }

        /// <summary>
        /// One fly effect view is made per modifier, in the order of modifierModels, so view i
        /// belongs to modifierModels[i].
        /// </summary>
        public async Task<IOperationResult<IDaubByColorFlyEffectView[]>> CreateFlyEffectViewsAsync(IReadOnlyList<DaubByColorModifierModel> modifierModels, int selectedMode, CancellationToken token)
        {
            var result = await CreateManyAsync<IDaubByColorFlyEffectView>(modifierModels.Count,
                i => _pathResolver.ResolveFlyEffectViewPath(modifierModels[i].Modifier), token);
            // Views are set up only when the whole set completed; otherwise the result is returned
            // unchanged.
            if (result.IsCompleted)
            {
                // The colour particles follow the mode the player selected for the round.
                foreach (var view in result.Result)
                {
                    view.SetupColorParticle(selectedMode);
                }
            }
            return result;
        }

        public Task<IOperationResult<IDaubByColorDaubAnimView[]>> CreateEffectAnimViewsAsync(int countAnims, CancellationToken token)
        {
            return CreateManyAsync<IDaubByColorDaubAnimView>(countAnims, _ => _pathResolver.ResolveEffectAnimViewPath(), token);
        }

        public Task<IOperationResult<IDaubByColorDaubAnimView[]>> CreateAffectedDaubAnimViewsAsync(int countDaubs, CancellationToken token)
        {
            return CreateManyAsync<IDaubByColorDaubAnimView>(countDaubs, _ => _pathResolver.ResolveAffectedDaubAnimViewPath(), token);
        }

        public Task<IOperationResult<IDaubByColorTileEffectAnimView[]>> CreateTileEffectAnimViewsAsync(int countCells, CancellationToken token)
        {
            return CreateManyAsync<IDaubByColorTileEffectAnimView>(countCells, _ => _pathResolver.ResolveTileEffectAnimViewPath(), token);
        }

        public Task<IOperationResult<IDaubByColorCrazyEffectPartView[]>> CreateCrazyEffectPartViewsAsync(int countDaubs, CancellationToken token)
        {
            return CreateManyAsync<IDaubByColorCrazyEffectPartView>(countDaubs, _ => _pathResolver.ResolveCrazyEffectPartViewPath(), token);
        }

        private Task<OperationResult<T>> CreateAsync<T>(string path, CancellationToken token) where T : IContentView
        {
            return _createResourceCommand.ExecuteAsync<T>(path, DownloadSettings.Default, token);
        }

        /// <summary>
        /// The path function receives the index, which lets one set mix resources, as the fly
        /// effect views do by modifier.
        /// </summary>
        private async Task<IOperationResult<T[]>> CreateManyAsync<T>(int count, Func<int, string> path, CancellationToken token) where T : IContentView
        {
            // Select is lazy, so no creation starts on this line; each task starts only when the
            // sequence is enumerated.
            var viewTasks = Enumerable.Range(0, count).Select(i => CreateAsync<T>(path(i), token));
            return await TransactionsFacade.CreateAllOrDisposeAsync(token, viewTasks.WrapTasksWithFunc());
        }
    }
}
