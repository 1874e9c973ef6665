/*
 * Lays out collected ingredient cards on a screen grid of at most two rows and flies them in from
 * a fixed start point. CreateIngredientTemplates and SetPositionsDistribution must be called
 * first: one makes a fixed set of card views, each tied by index to a "card" placeholder, and the
 * other gives the row sizes for each total. ShowInitialAsync places a first batch at once, while
 * ShowAsync re-aligns the cards already shown, then flies each new ingredient into the next free
 * slot or adds its amount to a matching card. HideAsync hides the cards and resets the shown list
 * so the same slots can be filled again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal class ChefCollectIngredientsOneScreenComponent : IChefCollectIngredientsOneScreenComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Slot-indexed lists: slot i uses view i, display amount i and placeholder i, and
        /// _allShownIngredientModels[i] is the ingredient shown in that slot.
        /// </summary>
        private readonly List<IChefIngredientCollectedFlyingView> _ingredientViews;
        private readonly List<long> _ingredientDisplayAmounts;
        private readonly List<IDisposable> _ingredientViewDisposables;
        private readonly IControlComponentHolder _ingredientAnimationControl;
        private readonly ContainerNode _layersContainer;
        private readonly Dictionary<int, ContainerNode> _ingredientPlaceholders;
        private readonly IControlComponentHolder _ingredientStaticPositionsControl;
        /// <summary>
        /// Maps a slot index to a 1-based (row, column) pair, which names the layout node
        /// "row_{row}_{column}" that the slot's placeholder is flown to.
        /// </summary>
        private readonly Dictionary<int, (int, int)> _gridPositions = new Dictionary<int, (int, int)>();
        private readonly List<ChefIngredientCollectedViewModel> _allShownIngredientModels;
        /// <summary>
        /// Taken in world space once at construction, and converted into the cards container's
        /// local space each time a batch is flown.
        /// </summary>
        private readonly Vector2D _startFlyWorldPosition;
        private readonly ContainerNode _ingredientsContainer;

        public ChefCollectIngredientsOneScreenComponent(ContainerNode rootNode, IUiFactory uiFactory)
        {
            _rootNode = rootNode;
            _uiFactory = uiFactory;
            _ingredientAnimationControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cards");
            // "cards_update" is switched without animation so the row nodes jump to their layout
            // for the coming total, while "cards" is the animated state change.
            _ingredientStaticPositionsControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cards_update");
            _layersContainer = _rootNode.FindByIdAndVerify<ContainerNode>("layers_placeholder");
            _ingredientsContainer = _rootNode.FindByIdAndVerify<ContainerNode>("cards_container");
            _ingredientPlaceholders = _rootNode.FindIndexed<ContainerNode>("card");
            var startFlyPositionNode = _rootNode.FindByIdAndVerify<AbstractNode>("cards_fly_start");
            _startFlyWorldPosition = startFlyPositionNode.CalculateLocalToWorld(Vector2D.Zero);
            _ingredientViews = new List<IChefIngredientCollectedFlyingView>();
            _ingredientDisplayAmounts = new List<long>();
            _allShownIngredientModels = new List<ChefIngredientCollectedViewModel>();
            _ingredientViewDisposables = new List<IDisposable>();
        }

        public void CreateIngredientTemplates(string templatePath, int count)
        {
            // Slots beyond the number of placeholders are never created, so a count of 10 with 8
            // placeholders gives 8 views, and each later show skips ingredients that find no free
            // slot.
            var templatesCount = Math.Min(count, _ingredientPlaceholders.Count);
            for (int i = 0; i < templatesCount; i++)
            {
                _ingredientViews.Add(_uiFactory.Create<IChefIngredientCollectedFlyingView>(templatePath));
                _ingredientDisplayAmounts.Add(0);
            }
            // Pooled extra views only serve as copies that fly onto a card already shown; the
            // cards themselves always stay in _ingredientViews.
            _tempFlyingIngredientsPool = new ObjectPool<IChefIngredientCollectedFlyingView>(() =>    _uiFactory.Create<IChefIngredientCollectedFlyingView>(templatePath), 3);
        }

        /// <summary>
        /// Indexed by total minus one, each entry holds the first-row and second-row counts for
        /// that total; CalculateGridPosition reads only the first count.
        /// </summary>
        private int[][] _positionsDistribution;

        public void SetPositionsDistribution(int[][] distribution)
        {
            _positionsDistribution = distribution;
        }

        public Task ShowInitialAsync(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients)
        {
            SetupNewIngredients(ingredients);

            // Positions are set only after the whole batch is added, so every card uses the row
            // split for the final total.
            RememberGridPositions();
            _ingredientStaticPositionsControl.ToState($"card_{_allShownIngredientModels.Count}");
            return _ingredientAnimationControl.ToStateAsync($"card_{_allShownIngredientModels.Count}");
        }
        private bool _isFastMode;
        private ObjectPool<IChefIngredientCollectedFlyingView> _tempFlyingIngredientsPool;

        public async Task ShowAsync(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients, CancellationToken fastModeToken = default)
        {
            // An ingredient counts as new when no shown card has its IngredientId.
            var newIngredientsCount = ingredients.Count(i => _allShownIngredientModels.All(m => m.Model.IngredientId != i.Model.IngredientId));
            // Capped at the view count, so the layout state never asks for more cards than there
            // are slots.
            var newTotalIngredientsCount = Math.Min(_allShownIngredientModels.Count + newIngredientsCount, _ingredientViews.Count);
            _ingredientStaticPositionsControl.ToState($"card_{newTotalIngredientsCount}");
            // Only existing slots move here; their stored grid positions stay the same, but the
            // row nodes have already moved to the new layout.
            await AlignToNewGridAsync();

            // When nothing is shown yet, the index is -1, and the index check below returns false
            // before any lookup happens.
            await AlignLastIngredientIfNeededAsync(_allShownIngredientModels.Count - 1, newTotalIngredientsCount);

            // Leaving the block restores the fast-mode flag, and cancelling fastModeToken during
            // the loop turns fast mode on for the rest of the batch.
            using (ControlFastMode(fastModeToken))
            {
                var startFlyPosition = _ingredientsContainer.CalculateWorldToLocal(_startFlyWorldPosition);
                // Reads the delay from view 0, so at least one template must exist before calling
                // this.
                var flyDelayMs = _ingredientViews[0].FlyDelayMs;
                foreach (var ingredient in ingredients)
                {
                    var ingredientIndex = _allShownIngredientModels.Count;
                    // Matching by IngredientId means a repeat within the same batch also lands on
                    // the card created earlier in the loop.
                    var existingIngredientIndex = _allShownIngredientModels.IndexOf(m => m.Model.IngredientId == ingredient.Model.IngredientId);

                    if (existingIngredientIndex >= 0)
                    {
                        // The amount is raised at once but shown only when the copy's flight ends,
                        // in FlyExistingIngredient.
                        _ingredientDisplayAmounts[existingIngredientIndex] += ingredient.Amount;
                        FlyExistingIngredient(startFlyPosition, existingIngredientIndex, ingredient);
                    }
                    else
                    {
                        // No free slot left, so the ingredient is dropped from the display.
                        if (ingredientIndex >= _ingredientViews.Count)
                            continue;
    
                        // setup
                        _ingredientDisplayAmounts[ingredientIndex] = ingredient.Amount;
                        _allShownIngredientModels.Add(ingredient);
                        
                        FlyNewIngredient(startFlyPosition, ingredientIndex, newTotalIngredientsCount, ingredient);
                    }

                    // Staggers the flights; the flight methods are async void and are not awaited,
                    // so ShowAsync can return while the last cards are still moving.
                    if (!_isFastMode)
                        // ReSharper disable once MethodSupportsCancellation
                        await GameTimer.Wait((int) flyDelayMs, _rootNode.GetFramePulse());
                }
            }
        }

        /// <summary>
        /// The copy taken from the pool flies to the target card's grid node and is then returned;
        /// in fast mode only the blink and the new amount are shown.
        /// </summary>
        private async void FlyExistingIngredient(Vector2D startFlyPosition, int targetIndex, ChefIngredientCollectedViewModel ingredient)
        {
            var targetIngredientView = _ingredientViews[targetIndex];
            targetIngredientView.Blink(_isFastMode);
            
            if (!_isFastMode)
            {
                var ingredientView = _tempFlyingIngredientsPool.TakeOne();

                ingredientView.Setup(ingredient);

                
                ingredientView.Content.TransformModel.Position = startFlyPosition;
                _ingredientsContainer.AddChild(ingredientView);
                
                var (row, column) = _gridPositions[targetIndex];
                var ingredientPlaceholder = _rootNode.FindById($"row_{row}_{column}");
                ingredientView.FlyFromChest();
                await FlyNodeAsync(ingredientView.Content, ingredientPlaceholder, ingredientView.FlyFromChestDurationMs);
                _ingredientsContainer.RemoveChild(ingredientView);
                _tempFlyingIngredientsPool.Return(ingredientView);
            }

            targetIngredientView.ShowAmount(_ingredientDisplayAmounts[targetIndex]);
        }

        /// <summary>
        /// Starts the placeholder at the fly start point and gives it a grid position before
        /// animating it; in fast mode the duration is 0, so FlyNodeAsync snaps it into place and
        /// the view jumps to its shown state.
        /// </summary>
        private async void FlyNewIngredient(Vector2D startFlyPosition, int ingredientIndex, int maxItems, ChefIngredientCollectedViewModel ingredient)
        {
            _ingredientViewDisposables.Add(SetupIngredient(ingredientIndex, ingredient));
            _ingredientPlaceholders[ingredientIndex].Active = true;
            _ingredientPlaceholders[ingredientIndex].TransformModel.Position = startFlyPosition;
            SetupPositionForNewItem(ingredientIndex, maxItems);
            _ingredientViews[ingredientIndex].FlyFromChest();
            await AlignIngredientAsync(ingredientIndex, _isFastMode ? 0 : _ingredientViews[ingredientIndex].FlyFromChestDurationMs);
            if (_isFastMode)
                _ingredientViews[ingredientIndex].ToShowState();
        }

        /// <summary>
        /// Returns a scope whose disposal puts _isFastMode back to its value before the call and
        /// removes the token registration when one was made.
        /// </summary>
        private IDisposable ControlFastMode(CancellationToken token)
        {
            var initialFastModeValue = _isFastMode;
            var disposeActions = new List<Action>();
            disposeActions.Add(() => _isFastMode = initialFastModeValue);
            
            // An already cancelled token switches to fast mode at once, because registering on it
            // would not wait.
            if (token.IsCancellationRequested)
            {
                ToFastMode();
            }
            else
            {
                var registration = token.Register(ToFastMode);
                disposeActions.Add(registration.Dispose);
            }
            return new DisposableSource(() => disposeActions.ForEach(a => a()));
        }

        public async Task HideAsync()
        {
            await HideTemplatesAsync();
            await ResetAsync();
        }

        public void PlayTemplateAnimations()
        {
            for (int i = 0; i < _allShownIngredientModels.Count; i++)
            {
                var ingredientModel = _allShownIngredientModels[i];
                _ingredientViews[i].PlayAnimations(ingredientModel.Model.Rarity, ingredientModel.Model.IsSpecial);
            }
        }

        public Task PlayTemplateAnimationsAsync()
        {
            var tasks = new List<Task>();
            for (int i = 0; i < _allShownIngredientModels.Count; i++)
            {
                var ingredientModel = _allShownIngredientModels[i];
                tasks.Add(_ingredientViews[i].PlayAnimationsAsync(ingredientModel.Model.Rarity, ingredientModel.Model.IsSpecial));
            }

            return Task.WhenAll(tasks);
        }

        public void Dispose()
        {
            _ingredientViewDisposables.DisposeAll();
            _ingredientViews.DisposeAll();
            _tempFlyingIngredientsPool.DisposeIfNotNull();
        }

        public void ToFastMode()
        {
            _isFastMode = true;
        }
        
        /// <summary>
        /// Records every shown slot's position for the current total, e.g. 5 items with a first row
        /// of 3 give slots 3 and 4 the positions (2,1) and (2,2).
        /// </summary>
        private void RememberGridPositions()
        {
            var maxItems = _allShownIngredientModels.Count;
            for (var i = 0; i < maxItems; i++)
            {
                _gridPositions[i] = CalculateGridPosition(i, maxItems);
            }
        }

        private Task AlignToNewGridAsync()
        {
            var resultTasks = new List<Task>();
            for (int i = 0; i < _allShownIngredientModels.Count; i++)
            {
                resultTasks.Add(AlignIngredientAsync(i));
            }

            return Task.WhenAll(resultTasks);
        }

        /// <summary>
        /// Returns true only when the last card moved to a new row; ShowAsync ignores the result.
        /// </summary>
        private async Task<bool> AlignLastIngredientIfNeededAsync(int lastIngredientIndex, int totalItems)
        {
            if (UpdateLastIngredientPositionIfChanged(lastIngredientIndex, totalItems)) //we changed a position of last ingredient
            {
                _ingredientViews[lastIngredientIndex].ShowAlignAnimation();
                await AlignIngredientAsync(lastIngredientIndex);
                return true;
            }

            return false;
        }

        //Last ingredient is a special case when you need to align it separately from others
        private bool UpdateLastIngredientPositionIfChanged(int lastIngredientIndex, int maxItems)
        {
            // Needs a real index and room for at least one more item after it; with 3 shown (index
            // 2) and a new total of 3, nothing changes.
            if (lastIngredientIndex < 0 || maxItems < lastIngredientIndex + 2) // we do not have a new item
                return false;

            // Compares the card's position at the current total with its position after exactly
            // one more item, e.g. a [3,0] split then a [2,2] split moves index 2 from (1,3) to
            // (2,1).
            var oldPos = CalculateGridPosition(lastIngredientIndex, lastIngredientIndex + 1);
            var newPos = CalculateGridPosition(lastIngredientIndex, lastIngredientIndex + 2);
            // Only a move down a row is stored; a column change within the same row is left to the
            // layout change alone.
            if (newPos.row > oldPos.row) // special case: a last items is on new row
            {
                _gridPositions[lastIngredientIndex] = (newPos.row, newPos.column);
                return true;
            }

            return false;
        }

        private void SetupNewIngredients(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients)
        {
            var currentItemsCount = _allShownIngredientModels.Count;
            for (int i = currentItemsCount; i < currentItemsCount + ingredients.Count; i++)
            {
                // Slots past the last view are skipped, so a batch larger than the free space is
                // cut short.
                if (i >= _ingredientViews.Count) // we do not have empty slot for new item
                    continue;
                var j = i - currentItemsCount;
                _ingredientDisplayAmounts[i] = ingredients[j].Amount;
                _allShownIngredientModels.Add(ingredients[j]);

                _ingredientViewDisposables.Add(SetupIngredient(i, ingredients[j]));
            }
        }
        
        private IDisposable SetupIngredient(int freeViewIndex, ChefIngredientCollectedViewModel ingredient)
        {
            var ingredientView = _ingredientViews[freeViewIndex];
            ingredientView.Setup(ingredient);
            ingredientView.Active = true;
            // The returned handle is kept in _ingredientViewDisposables and disposed on reset or
            // on Dispose.
            return ingredientView.Content.ExtractLayersTo(_layersContainer, _ingredientPlaceholders[freeViewIndex], freeViewIndex, _ingredientPlaceholders.Count, "layer_");
        }

        private Task AlignIngredientAsync(int ingredientIndex, float durationMs = -1.0f)
        {
            var (row, column) = _gridPositions[ingredientIndex];
            var toNode = _rootNode.FindById($"row_{row}_{column}");
            // A negative duration means no explicit duration was given, so the fast or normal
            // align duration of that view is used.
            if (durationMs < 0)
                durationMs = _isFastMode ? _ingredientViews[ingredientIndex].AlignFastDurationMs : _ingredientViews[ingredientIndex].AlignDurationMs;
            var flyingIngredient = _ingredientPlaceholders[ingredientIndex];
            
            return FlyNodeAsync(flyingIngredient, toNode, durationMs);
        }

        private Task FlyNodeAsync(AbstractNode flyingItem, AbstractNode toNode, float flyDurationMs)
        {
            // The target node's world origin is converted into the flying node's parent space, so
            // the move is right even when the two nodes have different parents.
            var localPosition = flyingItem.Parent.CalculateWorldToLocal(toNode.CalculateLocalToWorld(Vector2D.Zero));
            // A duration of zero or less places the node at once and returns a completed task.
            if (flyDurationMs > 0)
            {
                var animator = new Animator(_rootNode.GetFramePulse());
                animator.LinearInterpolation(flyDurationMs,
                    flyingItem.TransformModel.Position,
                    localPosition,
                    p => flyingItem.TransformModel.Position = p);
                return animator.AnimateAsync();
            }

            flyingItem.TransformModel.Position = localPosition;
            return Task.CompletedTask;
        }

        private (int row, int column) CalculateGridPosition(int itemIndex, int totalItems)
        {
            // Requires totalItems of at least 1 and a distribution entry for it; items past the
            // first-row count go to row 2 with columns restarting at 1.
            var firstRowItemsCount = _positionsDistribution[totalItems - 1][0];
            return itemIndex >= firstRowItemsCount ? (2, itemIndex + 1 - firstRowItemsCount) : (1, itemIndex + 1);
        }

        private void SetupPositionForNewItem(int newIndex, int maxItems)
        {
            // When one more item is expected, the new card takes the position it will hold in that
            // layout.
            if (UpdateLastIngredientPositionIfChanged(newIndex, maxItems))
                return;

            var oldTotal = newIndex;
            var newTotal = newIndex + 1;

            // With nothing shown before (newIndex 0) the first row held no items.
            var firstRowItemsCountBefore = oldTotal > 0 ? _positionsDistribution[oldTotal - 1][0] : 0;
            var distributionAfter = _positionsDistribution[newTotal - 1];
            var firstRowItemsCountAfter = distributionAfter[0];
            var secondRowItemsCountAfter = distributionAfter[1];
            // If the first row grew, the new card goes at its end, otherwise at the end of row 2;
            // e.g. a [3,0] split becoming [2,2] puts index 3 at (2,2).
            _gridPositions[newIndex] = firstRowItemsCountAfter > firstRowItemsCountBefore ? (1, firstRowItemsCountAfter) : (2, secondRowItemsCountAfter);
        }

        private Task HideTemplatesAsync()
        {
            var tasks = new List<Task>();
            foreach (var ingredientView in _ingredientViews)
            {
                tasks.Add(ingredientView.HideAsync());
                // Deactivated right after its hide animation starts, without waiting for it to
                // finish.
                ingredientView.Active = false;
            }

            return Task.WhenAll(tasks);
        }

        private Task ResetAsync()
        {
            // The shown list is cleared only when some card was set up, so the next show starts
            // again from slot 0.
            if (_ingredientViewDisposables.Count > 0)
            {
                _ingredientViewDisposables.DisposeAll();
                _ingredientViewDisposables.Clear();
                _allShownIngredientModels.Clear();
            }

            return _ingredientAnimationControl.ToStateAsync("reset");
        }
    }
}
