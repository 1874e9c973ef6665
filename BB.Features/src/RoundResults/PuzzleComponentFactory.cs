/*
 * Builds the puzzle variant of the round-result component for a city. BuildPuzzleAsync configures
 * the injected panel builder with puzzle options, a non-clickable small slider and a counter, then
 * awaits the built panel. The panel is wrapped in a view component, scaled to the card
 * placeholder, and has its bounding rect recalculated from that scale. On cancellation it returns
 * an empty OperationResult, so callers must check the result before using the component.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using BB.Features.RoundResults.View.Components;
using Core;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.RoundResults
{
    internal class PuzzleComponentFactory : IPuzzleComponentFactory
    {
        private readonly ICollectionPuzzlePanelBuilder _collectionPuzzlePanelBuilder;

        public PuzzleComponentFactory(ICollectionPuzzlePanelBuilder collectionPuzzlePanelBuilder)
        {
            _collectionPuzzlePanelBuilder = collectionPuzzlePanelBuilder;
        }

        public async Task<OperationResult<BB.Features.RoundResults.View.Components.ICollectionsTableRoundResultViewComponent>> BuildPuzzleAsync(ContainerNode cardPh, ContainerNode tierPh, ContainerNode counterPh,
            int cityId, CancellationToken token)
        {
            var puzzleParams = new PuzzleContainerParameters
            {
                ShowAmountOnPuzzle = true, 
                ShowHardToGetItemsOnPuzzle = true
            };

            // The tier and counter placeholders receive the slider and counter directly, while the
            // card placeholder is used only afterwards as the scaling target.
            var puzzlePanel = await _collectionPuzzlePanelBuilder
                .WithPuzzle(puzzleParams)
                .WithSlider(tierPh, isClickable: false, CollectionPuzzleSliderType.Small)
                .WithCounter(counterPh)
                .BuildAsync(cityId, token);

            // A panel built after cancellation is dropped and an empty result is returned.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<BB.Features.RoundResults.View.Components.ICollectionsTableRoundResultViewComponent>();
            }

            var puzzle = new PuzzleRoundResultViewComponent(puzzlePanel);
            // Scaling to fill the card placeholder changes only the transform, so the bounding
            // rect is recomputed from scale.
            BB.MonosyneExt.NodeExtensions.Scale(puzzle.Content, cardPh, StretchMode.UniformToFill);
            puzzle.Content.BoundingRect = GetScaledBoundingRect(puzzle.Content);

            // The puzzle component is returned through the same interface that the collection
            // table factory's Create returns.
            return new OperationResult<BB.Features.RoundResults.View.Components.ICollectionsTableRoundResultViewComponent>(puzzle);
        }
        
        private static Rectangle GetScaledBoundingRect(AbstractNode content)
        {
            // E.g. a 200×100 rect at scale 1.5 becomes 300×150; fractions are truncated.
            var width = content.BoundingRect.Width * content.TransformModel.Scale.X;
            var height = content.BoundingRect.Height * content.TransformModel.Scale.Y;

            // Only the scaled width and height are kept, and the original rect's position is not
            // copied into the new rectangle.
            return new Rectangle(new Size((int)width, (int)height));
        }
    }
}
