/*
 * Drives the puzzle picture for one collection tier. It keeps that tier's collection item view
 * models, loads the puzzle view once through the panel views factory, and then shows, hides and
 * decorates each piece according to the models' state. The view addresses a piece by its model's
 * Number, so a lookup by collection item id first finds the model and then uses its Number.
 * InitializeAsync has to succeed before any method that touches the view, because those methods
 * read the view field without a null check. Piece clicks from the view come back out as
 * ItemClicked events that carry the tier number and the piece number.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Common;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Views;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Component
{
    public class PuzzleComponent : IPuzzleComponent
    {
        public class Parameters
        {
            public readonly int CityId;
            public readonly City.Tiers.ITier Tier;
            public readonly CollectionItemViewModel[] CollectionItemViewModels;
            public readonly PuzzleContainerParameters PuzzleParameters;

            public Parameters(int cityId, City.Tiers.ITier tier, CollectionItemViewModel[] viewModels, PuzzleContainerParameters puzzleParameters)
            {
                CityId = cityId;
                Tier = tier;
                CollectionItemViewModels = viewModels;
                PuzzleParameters = puzzleParameters;
            }
        }

        /// <summary>
        /// Display options, plus the optional container the view is placed in.
        /// </summary>
        private readonly PuzzleContainerParameters _parameters;
        private readonly ICollectionPuzzlePanelViewsFactory _viewFactory;
        private readonly CollectionItemViewModel[] _collectionItemViewModels;
        private readonly int _cityId;

        private ICollectionPuzzleView _puzzleView;

        public City.Tiers.ITier Tier { get; }

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check even when nothing
        /// has subscribed.
        /// </summary>
        public event Action<int, int> ItemClicked = (_, __) => { };

        public PuzzleComponent(Parameters parameters, ICollectionPuzzlePanelViewsFactory viewFactory)
        {
            Tier = parameters.Tier;
            _collectionItemViewModels = parameters.CollectionItemViewModels;
            _parameters = parameters.PuzzleParameters;
            _cityId = parameters.CityId;
            
            _viewFactory = viewFactory;
        }

        public bool TryGetViewModelByItemId(int id, out CollectionItemViewModel viewModel)
        {
            // The first model with that item id wins; no match gives null and false.
            viewModel = _collectionItemViewModels.FirstOrDefault(x => x.ItemId == id);
            return viewModel != null;
        }

        public bool TryGetPuzzlePieceByCollectionItemId(int collectionItemId, out ContainerNode puzzleNode)
        {
            if (TryGetViewModelByItemId(collectionItemId, out var viewModel))
            {
                // Returns true whenever a model matches, passing on whatever node the view returns
                // for that model's Number.
                puzzleNode = _puzzleView.GetPieceById(viewModel.Number);
                return true;
            }

            puzzleNode = null;
            return false;
        }

        public void UpdatePuzzleView(bool needShowPreview)
        {
            foreach (var puzzlePiece in _collectionItemViewModels)
            {
                var number = puzzlePiece.Number;
                
                // A hard-to-get marker needs both the display option and the model's own
                // hard-to-get state.
                if (_parameters.ShowHardToGetItemsOnPuzzle && puzzlePiece.IsHardToGet())
                {
                    _puzzleView.ShowHardToGetById(number);
                }
                
                // In the tier's recomplete state, unless IgnoreRecompleteState is set, a piece
                // counts as collected when its ItemAmount is above 0; otherwise IsItemCollected
                // decides. For example, in the recomplete state a piece with amount 0 is hidden
                // even if it was collected before.
                var isCollected = Tier.IsInRecompleteState() && !_parameters.IgnoreRecompleteState ? puzzlePiece.ItemAmount > 0 : puzzlePiece.IsItemCollected;
                
                if (isCollected)
                {
                    _puzzleView.ShowPieceById(number);
                }
                else
                {
                    // Uncollected pieces are hidden, and they show a preview when needShowPreview
                    // is true.
                    HidePuzzlePiece(number, needShowPreview);
                }
                
                UpdateAmountOnPuzzlePiece(puzzlePiece, isCollected);
                UpdateGiftBoxOnPuzzlePiece(puzzlePiece);
            }
        }

        public void ShowPieceHighlightById(int collectionItemId)
        {
            if (TryGetViewModelByItemId(collectionItemId, out var viewModel))
            {
                _puzzleView.ShowPieceHighlightById(viewModel.Number);
            }
        }

        public void ShowCollectAnimationById(int collectionItemId)
        {
            if (TryGetViewModelByItemId(collectionItemId, out var viewModel))
            {
                _puzzleView.ShowCollectAnimationById(viewModel.Number);
            }
        }

        public void RemoveFromParentSafe()
        {
            _puzzleView.RemoveFromParentSafe();
        }

        public void ShowPuzzleCompleteBlink()
        {
            _puzzleView.ShowCompleteBlink();
        }

        /// <summary>
        /// Counts follow the recomplete rule: of 5 pieces, 3 with ItemAmount above 0 give 3 of 5 in
        /// the recomplete state. IgnoreRecompleteState is not consulted here.
        /// </summary>
        public CollectionProgress GetCollectionProgress()
        {
            int collectedCount;

            if (!Tier.IsInRecompleteState())
            {
                collectedCount = _collectionItemViewModels.Count(x => x.IsItemCollected);
            }
            else
            {
                collectedCount = _collectionItemViewModels.Count(x => x.ItemAmount > 0);
            }
            
            var totalCount = _collectionItemViewModels.Length;
            return new CollectionProgress(collectedCount, totalCount);
        }

        public ContainerNode GetViewContent()
        {
            return _puzzleView.Content;
        }
        
        public Size GetPuzzlePieceSize()
        {
            return _puzzleView.GetPieceSize();
        }
        
        /// <summary>
        /// Creates the view only on the first successful call. On cancel it disposes any finished
        /// view, leaves the field null so a later call tries again, and returns false. Every
        /// successful call that has a container inserts and scales the view into that container
        /// again.
        /// </summary>
        public async Task<bool> InitializeAsync(CancellationToken token)
        {
            if (_puzzleView == null)
            {
                var createPuzzleViewResult = await CreatePuzzleAsync(token);

                if (createPuzzleViewResult.IsCancelled || token.IsCancellationRequested)
                {
                    createPuzzleViewResult.DisposeIfCompleted();
                    return false;
                }
            
                _puzzleView = createPuzzleViewResult.Result;
                // Subscribed once, when the view is created, and removed in Dispose.
                _puzzleView.PieceClicked += OnPieceClicked;
            }
            
            if (_parameters.PuzzleContainer != null)
            {
                InsertAndScalePuzzleView();
            }

            return true;
        }

        /// <summary>
        /// Both checks return true for an empty model array.
        /// </summary>
        public bool AreAllPuzzlePiecesCollected() => _collectionItemViewModels.All(model => model.IsItemCollected);

        /// <summary>
        /// Uses the amount rather than the collected flag, which matches the recomplete rule.
        /// </summary>
        public bool AreAllPuzzlePiecesShowed() => _collectionItemViewModels.All(m => m.ItemAmount > 0);
        
        private void OnPieceClicked(int pieceNumber)
        {
            // Maps the view's piece number back to its model; numbers with no model are ignored.
            var viewModel = _collectionItemViewModels.FirstOrDefault(vm => vm.Number == pieceNumber);

            if (viewModel != null)
            {
                // Raised with the tier number and the piece Number, not the item id.
                ItemClicked(Tier.Number, viewModel.Number);
            }
        }

        public void Dispose()
        {
            // There is nothing to release if InitializeAsync never produced a view.
            if (_puzzleView != null)
            {
                _puzzleView.PieceClicked -= OnPieceClicked;
                _puzzleView.Dispose();
            }
        }
        
        private Task<OperationResult<ICollectionPuzzleView>> CreatePuzzleAsync(CancellationToken token)
        {
            // The puzzle number is the tier number, so each tier loads its own puzzle asset.
            var parameters = new CreateCollectionPuzzleParameters
            {
                CityId = _cityId,
                PuzzleNumber = Tier.Number,
                ShowAmountOnPuzzle = _parameters.ShowAmountOnPuzzle,
                CollectionItemViewModels = _collectionItemViewModels,
                ShowHardToGetItemsOnPuzzle = _parameters.ShowHardToGetItemsOnPuzzle,
                ShowGiftOnPuzzle = _parameters.ShowGiftOnPuzzle
            };

            return _viewFactory.CreatePuzzleAsync(parameters, token);
        }

        private void InsertAndScalePuzzleView()
        {
            var puzzleView = _puzzleView;
            // Vertical and horizontal scaling use container helpers that also expand the container
            // in that direction; any other Scale value scales the content to the container and
            // adds it as a child.
            switch (_parameters.Scale)
            {
                case PuzzleScaleType.VerticalScaling:
                    _parameters.PuzzleContainer.AddWithScalingAndExpandContainerVertically(puzzleView);
                    break;
                case PuzzleScaleType.HorizontalScaling:
                    _parameters.PuzzleContainer.AddWithScalingAndExpandContainerHorizontally(puzzleView);
                    break;
                default:
                    puzzleView.Content.Scale(_parameters.PuzzleContainer);
                    _parameters.PuzzleContainer.AddChild(puzzleView);
                    break;
            }
        }

        private void HidePuzzlePiece(int puzzleId, bool hideWithPreview)
        {
            if (hideWithPreview)
            {
                _puzzleView.HidePieceWithPreviewById(puzzleId);
            }
            else
            {
                _puzzleView.HidePieceById(puzzleId);
            }
        }

        private void UpdateAmountOnPuzzlePiece(CollectionItemViewModel puzzlePiece, bool showPuzzlePiece)
        {
            var number = puzzlePiece.Number;
            
            // The amount appears only on a shown piece, only with the option on, and only when the
            // amount is above 0; for example, amount 0 hides it even on a collected piece.
            if (showPuzzlePiece && _parameters.ShowAmountOnPuzzle && puzzlePiece.ItemAmount > 0)
            {
                _puzzleView.ShowPieceAmountById(number);
                _puzzleView.SetPieceAmountById(number, puzzlePiece.ItemAmount);
            }
            else
            {
                _puzzleView.HidePieceAmountById(number);
            }
        }

        private void UpdateGiftBoxOnPuzzlePiece(CollectionItemViewModel viewModel)
        {
            // The gift box follows both the option and the model's CanGift, and it is shown or
            // hidden on every update.
            if (_parameters.ShowGiftOnPuzzle && viewModel.CanGift())
            {
                _puzzleView.ShowGiftBoxById(viewModel.Number);
            }
            else
            {
                _puzzleView.HideGiftBoxById(viewModel.Number);
            }
        }
    }
}
