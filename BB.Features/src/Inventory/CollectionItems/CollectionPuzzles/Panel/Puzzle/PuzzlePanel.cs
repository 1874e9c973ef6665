/*
 * Holds one puzzle component per city tier and routes the panel's puzzle calls to whichever of
 * them is current. The constructor builds every component up front from the tier list, keyed by
 * tier number. ChangePuzzleAsync then detaches the previous component, makes the requested tier
 * current, initialises it and wires its clicks. Most other public methods delegate to the current
 * component, so they need a successful ChangePuzzleAsync first. UpdatePuzzleItem instead touches
 * every tier's view models, and Dispose detaches the current component and disposes all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Component;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle
{
    public class PuzzlePanel : IPuzzlePanel
    {
        /// <summary>
        /// Keyed by tier number, filled once in the constructor and never added to or removed from
        /// afterwards.
        /// </summary>
        private readonly Dictionary<int, IPuzzleComponent> _puzzles;
        private readonly PuzzlePanelParameters _parameters;
        private readonly ICollectionItemsDataRepository _viewModelFactory;
        private readonly Func<PuzzleComponent.Parameters, IPuzzleComponent> _puzzleFactory;
        /// <summary>
        /// Null until ChangePuzzleAsync finds a tier, and null again after a lookup miss or
        /// Dispose.
        /// </summary>
        private IPuzzleComponent _currentPuzzle;
        
        public event Action<int, int> PuzzlePieceClicked = delegate { };
        public event Action NewPuzzlePieceAdded = delegate { };
        
        public PuzzlePanel(
            PuzzlePanelParameters parameters,
            ICollectionItemsDataRepository viewModelFactory,
            Func<PuzzleComponent.Parameters, IPuzzleComponent> puzzleFactory)
        {
            _parameters = parameters;
            _viewModelFactory = viewModelFactory;
            _puzzleFactory = puzzleFactory;
            _puzzles = new Dictionary<int, IPuzzleComponent>();

            CreatePuzzleComponents();
        }
        
        public Task ChangePuzzleAsync(int tierNumber, CancellationToken token)
        {
            // The current component is cleared before the lookup, so an unknown tier number leaves
            // the panel with no current puzzle and returns a completed task.
            CleanCurrentPuzzleComponent();
            if (_puzzles.TryGetValue(tierNumber, out var puzzle))
            {
                _currentPuzzle = puzzle;
                return SetPuzzleViewAsync(token);
            }
            
            return Task.CompletedTask;
        }

        public void UpdatePuzzleView()
        {
            var needShowPreview = NeedShowPreviewForTier(_currentPuzzle);
            _currentPuzzle.UpdatePuzzleView(needShowPreview);
        }

        public bool TryGetPuzzlePieceByCollectionItemId(int collectionItemId, out ContainerNode puzzleNode)
        {
            return _currentPuzzle.TryGetPuzzlePieceByCollectionItemId(collectionItemId, out puzzleNode);
        }

        public void ShowPieceHighlightByCollectionId(int collectionId)
        {
            _currentPuzzle.ShowPieceHighlightById(collectionId);
        }
        
        public bool AreAllPuzzlePiecesShowed()
        {
            return _currentPuzzle.AreAllPuzzlePiecesShowed();
        }

        /// <summary>
        /// Marks the item collected and sets, not adds, its amount in every tier that contains it,
        /// not just the current one. No event is raised.
        /// </summary>
        public void UpdatePuzzleItem(CollectionItem item)
        {
            foreach (var puzzle in _puzzles.Values)
            {
                if (puzzle.TryGetViewModelByItemId(item.Id, out var viewModel))
                {
                    viewModel.IsItemCollected = true;
                    viewModel.ItemAmount = item.Amount;
                }
            }
        }

        public bool IsCollectionItemFromCurrentPuzzle(CollectionItem item)
        {
            return _currentPuzzle.TryGetViewModelByItemId(item.Id, out _);
        }
        
        /// <summary>
        /// Works only on the current puzzle and adds to the amount. The first copy raises
        /// NewPuzzlePieceAdded before the amount changes: an item at 0 receiving 3 becomes
        /// collected, fires the event and ends at 3, and a further 2 gives 5 with no event. Returns
        /// false when the item is not in the current tier.
        /// </summary>
        public bool TryUpdatePuzzleItem(int collectionId, long amount)
        {
            if (_currentPuzzle.TryGetViewModelByItemId(collectionId, out var viewModel))
            {
                if (viewModel.ItemAmount == 0)
                {
                    viewModel.IsItemCollected = true;
                    NewPuzzlePieceAdded.Invoke();
                }
                
                viewModel.ItemAmount += amount;
                return true;
            }
            
            return false;
        }
        
        public void ShowCollectAnimationById(int collectionItemId)
        {
            _currentPuzzle.ShowCollectAnimationById(collectionItemId);
        }
        
        public void ShowPuzzleCompleteBlink()
        {
            _currentPuzzle.ShowPuzzleCompleteBlink();
        }

        public ContainerNode GetPuzzleViewContent()
        {
            return _currentPuzzle.GetViewContent();
        }

        public Size GetPuzzlePieceSize()
        {
            return _currentPuzzle.GetPuzzlePieceSize();
        }
        
        public CollectionProgress GetCollectionProgress()
        {
            return _currentPuzzle.GetCollectionProgress();
        }

        /// <summary>
        /// The current component is unhooked and detached first, and the loop then disposes it
        /// along with every other tier's component.
        /// </summary>
        public void Dispose()
        {
            CleanCurrentPuzzleComponent();
            foreach (var item in _puzzles.Values)
            {
                item.Dispose();
            }
        }
        
        /// <summary>
        /// Builds one component per tier, with view models fetched from the repository for that
        /// tier's items. Dictionary.Add throws if two tiers share a number.
        /// </summary>
        private void CreatePuzzleComponents()
        {
            foreach (var tier in _parameters.Tiers)
            {
                var parameters = new PuzzleComponent.Parameters(
                    _parameters.CityId,
                    tier,
                    _viewModelFactory.GetCollectionItemModels(
                        _parameters.CityId,
                        tier.CollectionItems.ToArray()), 
                    _parameters.PuzzleParameters);

                _puzzles.Add(tier.Number, _puzzleFactory.Invoke(parameters));
            }
        }
        
        /// <summary>
        /// The preview shows on the last completed tier and on the tier right after it. For
        /// example, if tier 2 is the last completed, tiers 2 and 3 return true and tiers 1 and 4
        /// return false. With no completed tier, every tier returns false.
        /// </summary>
        private bool NeedShowPreviewForTier(IPuzzleComponent currentPuzzle)
        {
            var lastCompletedPuzzle = GetLastCompletedPuzzle();
            if (lastCompletedPuzzle == null)
            {
                return false;
            }
            
            if (currentPuzzle == lastCompletedPuzzle)
            {
                return true;
            }
            
            var nextTier = lastCompletedPuzzle.Tier.Number + 1;
            return currentPuzzle.Tier.Number == nextTier;
        }

        private IPuzzleComponent GetLastCompletedPuzzle()
        {
            // Picks the last completed component in the dictionary's enumeration order, not the
            // one with the highest tier number.
            return _puzzles.Values.LastOrDefault(x => x.AreAllPuzzlePiecesCollected());
        }

        private async Task SetPuzzleViewAsync(CancellationToken token)
        {
            // The click handler is hooked only if initialisation reports success and the token was
            // not cancelled meanwhile. The panel's PuzzlePieceClicked delegate, as it stands at
            // this moment, is what gets added to the component's ItemClicked.
            if (await _currentPuzzle.InitializeAsync(token) 
                && !token.IsCancellationRequested)
            {
                _currentPuzzle.ItemClicked += PuzzlePieceClicked;
            }
        }
        
        private void CleanCurrentPuzzleComponent()
        {
            if (_currentPuzzle != null)
            {
                // Reverses the hook made in SetPuzzleViewAsync, removes the component's view from
                // its parent and clears the reference. The component itself stays in the
                // dictionary for reuse.
                _currentPuzzle.ItemClicked -= PuzzlePieceClicked;
                _currentPuzzle.RemoveFromParentSafe();
                _currentPuzzle = null;
            }
        }
    }
}
