/*
 * Builds the views of a collection puzzle panel asynchronously. The puzzle itself loads as a
 * downloadable resource addressed by city and puzzle number, while the counter and the slider come
 * from the async UI factory, with the slider's path chosen by the path resolver. Each public
 * method checks for cancellation after its await, disposes whatever did finish, and in that case
 * returns a new empty OperationResult. Otherwise it sets up the view and passes the factory's
 * result on.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Views;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views;
using BB.Features.Models.Collections;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Common
{
    public class CollectionPuzzlePanelViewsFactory : ICollectionPuzzlePanelViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IAsyncUiFactory _uiFactory;
        private readonly ICollectionPanelPathResolver _pathResolver;

        public CollectionPuzzlePanelViewsFactory(
            ICreateResourceCommand createResourceCommand,
            IAsyncUiFactory uiFactory,
            ICollectionPanelPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
        }

        public async Task<OperationResult<ICollectionPuzzleView>> CreatePuzzleAsync(CreateCollectionPuzzleParameters parameters, CancellationToken token)
        {
            var createPuzzleViewResult = await CreatePuzzleViewAsync(parameters, token);

            // Checking the token as well catches a cancel that arrives after the load has
            // completed; the finished view is then disposed instead of being handed to a caller
            // that no longer wants it.
            if (createPuzzleViewResult.IsCancelled || token.IsCancellationRequested)
            {
                createPuzzleViewResult.DisposeIfCompleted();
                return new OperationResult<ICollectionPuzzleView>();
            }

            return createPuzzleViewResult;
        }

        public async Task<OperationResult<ICollectionPuzzleCounterView>> CreatePuzzleCounterAsync(CollectionProgress progress, CancellationToken token)
        {
            var createCounterViewResult = await _uiFactory.CreateAsync<ICollectionPuzzleCounterView>(true, token);

            if (createCounterViewResult.IsCancelled || token.IsCancellationRequested)
            {
                createCounterViewResult.DisposeIfCompleted();
                return new OperationResult<ICollectionPuzzleCounterView>();
            }

            // Shows collected pieces against the total, for example 3 of 9.
            createCounterViewResult.Result.SetPuzzleAmount(progress.CollectedCount, progress.TotalCount);
            
            return createCounterViewResult;
        }

        public async Task<OperationResult<ICollectionPuzzleSliderView>> CreatePuzzleSliderAsync(int defaultButtonNumber, CollectionPuzzleSliderType sliderType, CancellationToken token)
        {
            var path = _pathResolver.ResolveSliderViewPath(sliderType);

            var createPuzzleSliderResult = await _uiFactory.CreateAsync<ICollectionPuzzleSliderView>(path, true, token);

            if (createPuzzleSliderResult.IsCancelled || token.IsCancellationRequested)
            {
                createPuzzleSliderResult.DisposeIfCompleted();
                return new OperationResult<ICollectionPuzzleSliderView>();
            }

            // The slider starts with the given button already pressed.
            createPuzzleSliderResult.Result.PressButton(defaultButtonNumber);
            
            return createPuzzleSliderResult;
        }
        
        private Task<OperationResult<ICollectionPuzzleView>> CreatePuzzleViewAsync(CreateCollectionPuzzleParameters parameters, CancellationToken token)
        {
            // CityId 5 and PuzzleNumber 2 give dynamic/bingo/city_5/puzzle/puzzle_2.object; of the
            // parameters, only these two fields affect the load.
            var path = $"dynamic/bingo/city_{parameters.CityId}/puzzle/puzzle_{parameters.PuzzleNumber}.object";
            
            return _createResourceCommand.ExecuteAsync<ICollectionPuzzleView>(path, DownloadSettings.Default, token);
        }
    }
}
