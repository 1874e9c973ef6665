/*
 * Shows picked ingredients in a one-row horizontal table that scrolls one item at a time. It
 * animates adding, removing and count changes, and drives the checkout fly-out and rollback
 * animations. The constructor measures template nodes, builds the table with a fixed-window scroll
 * behaviour and wires the left/right buttons. The binding set by InitializeTemplate creates the
 * item views. Add and remove run inside NotifyScrolling, which raises ScrollStarted/ScrollFinished
 * once around the whole animation and mutes the table's own scroll events meanwhile. Every scroll
 * offset change checks each visible item for a scroll-sound crossing, and button states are
 * refreshed after each operation and each finished scroll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using BB.Features.Infra;
using BB.Features.Resources.Remote;
using BB.Features.Tutorial;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Models;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using MathHelper = Monosyne.Utils.MathHelper;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable
{
    internal class ChefGlassTableComponent : IChefGlassTableComponent, IDisposable
    {
        /// <summary>
        /// Full length of scroll and squeeze animations when the items overflow the table;
        /// centering moves use half of it.
        /// </summary>
        private const int MoveDurationMs = 400;
        /// <summary>
        /// How many trailing visible items take part in the checkout fly-out and rollback
        /// animations.
        /// </summary>
        private const int IngredientsCapacity = 5;
        /// <summary>
        /// Percent of an item's travel across the container at which the scroll sound fires when
        /// crossed.
        /// </summary>
        private const float PlayScrollSoundScrollThreshold = 50;
        /// <summary>
        /// Fraction of the table width added to the scroll tolerance so buttons disable slightly
        /// before the exact edge.
        /// </summary>
        private const float TableScrollPaddingMultiplier = 0.05f;

        private readonly IUiFactory _uiFactory;
        private readonly TableNode _ingredientsTable;
        private readonly IControlComponentHolder _rightButtonStates;
        private readonly IControlComponentHolder _leftButtonStates;
        private readonly int _visibleIngredientsCount;
        private readonly int _ingredientWidth;
        private readonly ChefGlassTableModel _ingredientsTableModel;
        private readonly IFramePulse _framePulse;
        /// <summary>
        /// Pixel slack: a side whose remaining scroll distance is not above this value gets its
        /// button disabled.
        /// </summary>
        private readonly int _scrollTolerance;
        private readonly Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> _ingredientsCache;
        private readonly IControlComponentHolder _scrollSoundStates;
        private readonly int _tableContainerWidth;
        private readonly IControlComponentHolder _fadeStates;
        private bool _isScrolling;

        /// <summary>
        /// Last recorded travel percent per item view model; a value is stored on first sight and
        /// replaced only when the threshold is crossed.
        /// </summary>
        private readonly Dictionary<PickedIngredientViewModel, float> _viewsPositionProgressPercent =
            new Dictionary<PickedIngredientViewModel, float>();

        /// <summary>
        /// Cleared by NotifyScrolling so the table's own scroll callbacks do not raise
        /// ScrollStarted/ScrollFinished during add/remove animations.
        /// </summary>
        private bool _isDefaultScrollEventsEnabled = true;

        public event Action<PickedIngredientModel> IngredientClicked = _ => { };
        public event Action ScrollStarted = () => { };
        public event Action ScrollFinished = () => { };

        public ChefGlassTableComponent(ContainerNode rootNode, IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
            _ingredientsCache = new Dictionary<string, RemoteResourceNode<RemoteResourceContentView>>();
            _framePulse = rootNode.GetFramePulse();
            _scrollSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scroll_sound");
            _fadeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fade");
            var ingredientsContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_container_static");
            _ingredientWidth = rootNode.FindByIdAndVerify<AbstractNode>("item_bounds_static").BoundingRect.Width;
            _tableContainerWidth = ingredientsContainer.BoundingRect.Width;

            var scrollBehavior = new FixedWindowScrollBehaviour(ScrollMode.Horizontal, _ingredientWidth, _framePulse);

            _ingredientsTableModel = new ChefGlassTableModel();
            _ingredientsTable = new TableNode(rootNode.Game)
            {
                BoundingRect = ingredientsContainer.BoundingRect,
                DefaultColumnResizeMode = ResizeMode.Static,
                ScrollBehaviour = scrollBehavior,
                DataModel = _ingredientsTableModel
            };

            var tableWidth = _ingredientsTable.BoundingRect.Width;
            // Rounded number of items fitting in the table, e.g. width 480 and item 100 give
            // Round(4.8) = 5.
            _visibleIngredientsCount = MathHelper.Round(tableWidth / (float) _ingredientWidth);
            // With width 480, item 100 and 5 visible: 500 - 480 + 24 = 44 pixels of tolerance.
            _scrollTolerance = MathHelper.Round(_visibleIngredientsCount * _ingredientWidth -
                                                tableWidth + tableWidth *
                                                TableScrollPaddingMultiplier);

            var rightButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_right");
            _rightButtonStates = rightButton;
            // Each arrow scrolls by exactly one item width from the current offset; the left
            // button subtracts the same amount.
            rightButton.Clicked += () =>
                scrollBehavior.ScrollTo(_ingredientsTable.ContentOffset.X + _ingredientWidth);

            var leftButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_left");
            _leftButtonStates = leftButton;
            leftButton.Clicked += () =>
                scrollBehavior.ScrollTo(_ingredientsTable.ContentOffset.X - _ingredientWidth);
            
            _ingredientsTable.Scroll += OnScroll;
            scrollBehavior.ScrollFinished += OnScrollFinished;
            ingredientsContainer.AddChild(_ingredientsTable);
            // Sets the initial arrow states for the still empty table.
            UpdateScrollButtonsState();
        }

        public void InitializeTemplate(string ingredientTemplatePath)
        {
            var builder = new TableNodeBindingBuilder();
            // Every created view receives the same cache dictionary; Dispose later disposes the
            // cached nodes that are not attached to a parent.
            _ingredientsTable.Binding = builder
                .Add<PickedIngredientViewModel, ChefGlassTablePickedIngredientView>(() => _uiFactory.Create<ChefGlassTablePickedIngredientView>(ingredientTemplatePath)
                    .WithIngredientsCache(_ingredientsCache), _visibleIngredientsCount + 1)
                .Build();
        }

        public async Task ChangeIngredientCountAsync(PickedIngredientModel pickedIngredient)
        {
            // Invalidated first so the table reflects the changed count before the view is located
            // and animated.
            _ingredientsTable.DataModel.Invalidate();
            // Items are matched by ingredient Id, not by model reference.
            if (_ingredientsTable.TryFindIndex<PickedIngredientViewModel>(m =>
                m.PickedIngredient.Ingredient.Id == pickedIngredient.Ingredient.Id, out var index))
            {
                await ShowCountChangeAsync(index);
            }

            UpdateScrollButtonsState();
        }

        public async Task AddIngredientAsync(PickedIngredientModel pickedIngredient, string path)
        {
            // The using declaration raises ScrollFinished and re-enables default scroll events
            // when the method exits, including when an await throws.
            using var disposable = NotifyScrolling();

            var itemViewModel = new PickedIngredientViewModel(pickedIngredient, path);
            itemViewModel.Clicked += OnIngredientClicked;
            // Added to the model before the lookup so the index search can find the new item.
            _ingredientsTableModel.Add(itemViewModel);

            if (_ingredientsTable.TryFindIndex<PickedIngredientViewModel>(
                m => m.PickedIngredient.Ingredient.Id == pickedIngredient.Ingredient.Id, out var index))
            {
                await ShowIngredientAsync(index);
            }

            UpdateScrollButtonsState();
        }

        public async Task RemoveIngredientAsync(PickedIngredientModel pickedIngredient)
        {
            using var disposable = NotifyScrolling();

            if (_ingredientsTable.TryFindIndex<PickedIngredientViewModel>(m =>
                m.PickedIngredient.Ingredient.Id == pickedIngredient.Ingredient.Id, out var index))
            {
                // The hide and squeeze animations run while the column still exists; removal by
                // column works because the table has a single row.
                await HideIngredientAsync(index);
                _ingredientsTableModel.RemoveAt(index.Column);
            }

            UpdateScrollButtonsState();
        }

        public bool TryGetIngredientView(Index index, out ChefGlassTablePickedIngredientView view) =>
            _ingredientsTable.TryFindView(index, out view);

        public void Dispose()
        {
            // Cached nodes still attached to a parent are left undisposed; only detached ones are
            // disposed.
            _ingredientsTable.ScrollBehaviour.ScrollFinished -= OnScrollFinished;
            _ingredientsTable.Scroll -= OnScroll;
            _ingredientsTable.RemoveFromParent();

            foreach (var node in _ingredientsCache.Values)
            {
                if (!node.HasParent())
                {
                    node.Dispose();
                }
            }
        }

        public void BlockTableEvents(bool value)
        {
            _ingredientsTable.BlockEvents = value;
        }

        /// <summary>
        /// Pairs each trailing visible item's placeholder transform with its image path, as start
        /// points for the flying ingredients.
        /// </summary>
        public IReadOnlyList<(TransformModel, string)> GetFlyingIngredientsData() =>
            GetLastVisibleViewModelPairsInCapacity().Select(vm => (vm.Item1.IngredientPlaceholder.TransformModel,
                vm.Item2.ImagePath))
                .ToArray();

        public Task AnimateIngredientsBeforeFlyingAsync()
        {
            // The hide animations of the trailing items and the fade "show" state run together;
            // the task completes when all finish.
            return Task.WhenAll(GetLastVisibleViewModelPairsInCapacity().Select(vm => vm.Item1.AnimateCheckoutHideAsync())
                .Concat(new[] {_fadeStates.ToStateAsync("show")}));
        }

        public Task AnimateIngredientsCheckoutRollbackAsync() =>
            Task.WhenAll(GetLastVisibleViewModelPairsInCapacity().Select((vm, i) => vm.Item1.ShowWithDelayAsync(i))
                .Concat(new[] {HideFadeAsync()}));

        public Task HideFadeAsync() => _fadeStates.ToStateAsync("hide");

        private IEnumerable<(ChefGlassTablePickedIngredientView, PickedIngredientViewModel)>
            GetLastVisibleViewModelPairsInCapacity()
        {
            var visibleViewModelPairs = _ingredientsTable.GetVisibleViewModelPairs<ChefGlassTablePickedIngredientView, PickedIngredientViewModel>();
            // Keeps only the last IngredientsCapacity items, e.g. 7 visible pairs skip 2; with
            // fewer than 5 the negative skip keeps them all.
            return visibleViewModelPairs.Skip(visibleViewModelPairs.Count - IngredientsCapacity);
        }

        private void OnScroll(Vector2D contentOffset)
        {
            // Scroll-sound tracking runs on every offset change, even while default scroll events
            // are muted.
            UpdateShelvesScrollProgress(contentOffset);

            if (_isDefaultScrollEventsEnabled)
            {
                // ScrollStarted is raised only on the first offset change of a scroll, guarded by
                // _isScrolling.
                TryRaiseScrollStarted();
            }
        }

        private void OnScrollFinished()
        {
            UpdateScrollButtonsState();

            if (_isDefaultScrollEventsEnabled)
            {
                RaiseScrollFinished();
            }
        }

        private void RaiseScrollFinished()
        {
            // Resetting the flag lets the next scroll raise ScrollStarted again.
            _isScrolling = false;
            ScrollFinished();
        }

        private bool TryRaiseScrollStarted()
        {
            if (!_isScrolling)
            {
                _isScrolling = true;
                ScrollStarted();
                return true;
            }

            return false;
        }

        private void UpdateScrollButtonsState()
        {
            // Left is enabled when the offset exceeds the tolerance; right when the unseen content
            // past the right edge does, e.g. content 800, width 480, offset 300 leaves 20, below
            // 44, so right disables.
            _leftButtonStates.ToState(_ingredientsTable.ContentOffset.X > _scrollTolerance ? "up" : "disable");
            _rightButtonStates.ToState(
                _ingredientsTable.ContentSize.Width - _ingredientsTable.BoundingRect.Width -
                _ingredientsTable.ContentOffset.X > _scrollTolerance
                    ? "up"
                    : "disable");
        }

        /// <summary>
        /// The cast holds because this handler is attached only to PickedIngredientViewModel
        /// instances in AddIngredientAsync.
        /// </summary>
        private void OnIngredientClicked(ViewModelBase viewModel)
            => IngredientClicked(((PickedIngredientViewModel) viewModel).PickedIngredient);

        private async Task ShowCountChangeAsync(Index index)
        {
            if (_ingredientsTable.TryFindView(index, out ChefGlassTablePickedIngredientView visibleView))
            {
                await visibleView.ChangeCountAsync();
            }
        }

        private async Task ShowIngredientAsync(Index index)
        {
            // The count already includes the newly added item.
            var count = _ingredientsTable.DataModel.ColumnsCount;
            if (count > _visibleIngredientsCount)
            {
                // Scrolls so the new column becomes the last visible one, e.g. new column 7 with
                // last visible column 5 scrolls two item widths.
                var indicesShift = index.Column - _ingredientsTable.VisibleIndexes().Last().Index.Column;
                await ScrollTableAsync(indicesShift * _ingredientWidth, MoveDurationMs);
            }
            else
            {
                // Centres the content inside the table, e.g. table 480 and content 300 give an X
                // position of 90.
                var position = _ingredientsTable.BoundingRect.Width / 2 - _ingredientsTable.ContentSize.Width / 2;
                if (count > 1)
                {
                    await MoveTableAsync(position, MoveDurationMs / 2);
                }
                else
                {
                    // A lone first item is placed instantly instead of animated.
                    _ingredientsTable.TransformModel.PositionX = position;
                }
            }

            if (_ingredientsTable.TryFindView(index, out ChefGlassTablePickedIngredientView view))
            {
                await view.ShowAsync();
            }
        }

        private async Task HideIngredientAsync(Index index)
        {
            if (_ingredientsTable.TryFindView(index, out ChefGlassTablePickedIngredientView view))
            {
                await view.HideAsync();
            }

            var tasks = new List<Task>();
            float toSqueezeColumnDuration;
            var count = _ingredientsTable.DataModel.ColumnsCount;

            if (count > _visibleIngredientsCount)
            {
                toSqueezeColumnDuration = MoveDurationMs;
                // When less than one item width of content remains to the right, the table scrolls
                // back one width so removal leaves no empty gap at the end.
                if (_ingredientsTable.ContentSize.Width - _ingredientsTable.ContentOffset.X -
                    _ingredientsTable.BoundingRect.Width < _ingredientWidth)
                {
                    tasks.Add(ScrollTableAsync(-_ingredientWidth, toSqueezeColumnDuration));
                }
            }
            else
            {
                // When everything fits, the table is re-centred for content one item narrower,
                // e.g. 480 / 2 - (300 - 100) / 2 = 140.
                toSqueezeColumnDuration = MoveDurationMs / 2;
                if (count > 1)
                {
                    var position = _ingredientsTable.BoundingRect.Width / 2 -
                                   (_ingredientsTable.ContentSize.Width - _ingredientWidth) / 2;
                    tasks.Add(MoveTableAsync(position, toSqueezeColumnDuration));
                }
            }

            // The last remaining item is only hidden, not squeezed; the model removal follows in
            // RemoveIngredientAsync.
            if (count > 1)
            {
                tasks.Add(SqueezeColumnAsync(index.Column, toSqueezeColumnDuration));
            }

            await Task.WhenAll(tasks);
        }

        private async Task SqueezeColumnAsync(int columnIndex, float duration)
        {
            var animator = new Animator(_framePulse);
            // Shrinks the column from full item width to zero in integer steps so neighbours slide
            // into its place.
            animator.LinearDiscreteInterpolation(duration, _ingredientWidth, 0,
                w => _ingredientsTable.SetColumnWidth(columnIndex, w));

            using (animator)
            {
                await animator.AnimateAsync();
            }
        }

        private async Task MoveTableAsync(int position, float duration)
        {
            var animator = new Animator(_framePulse);
            // Animates the table's X position from its current value, truncated to int, to the
            // target position.
            animator.LinearDiscreteInterpolation(duration, (int) _ingredientsTable.TransformModel.PositionX, position,
                x => _ingredientsTable.TransformModel.PositionX = x);

            using (animator)
            {
                await animator.AnimateAsync();
            }
        }

        private async Task ScrollTableAsync(int delta, float duration)
        {
            var animator = new Animator(_framePulse);
            // Sets the content offset directly each step, bypassing the scroll behaviour.
            animator.LinearDiscreteInterpolation(duration, (int) _ingredientsTable.ContentOffset.X,
                (int) _ingredientsTable.ContentOffset.X + delta,
                x => _ingredientsTable.ContentOffset = new Vector2D(x, 0));
            using (animator)
            {
                await animator.AnimateAsync();
            }

            ((FixedWindowScrollBehaviour) _ingredientsTable.ScrollBehaviour).UpdatePosition(_ingredientsTable
                .ContentOffset);
        }

        private void UpdateShelvesScrollProgress(Vector2D contentOffset)
        {
            var visibleViewModels = _ingredientsTable.GetVisibleViewModelPairs<ChefGlassTablePickedIngredientView, PickedIngredientViewModel>();
            foreach (var (view, model) in visibleViewModels)
            {
                var viewPosition = view.PositionX - contentOffset.X;
                // Travel percent is 0 when the item's left edge is at the container's right edge
                // and 100 when it is one item width past the left edge, e.g. container 500, item
                // 100, position 200 gives 100 * 300 / 600 = 50.
                var scrollPercent = 100 * (_tableContainerWidth - viewPosition) /
                                    (_tableContainerWidth + _ingredientWidth);
                ProcessScrollSound(model, scrollPercent);
            }
        }

        private void ProcessScrollSound(PickedIngredientViewModel model, float scrollPercent)
        {
            if (!_viewsPositionProgressPercent.ContainsKey(model))
            {
                _viewsPositionProgressPercent.Add(model, scrollPercent);
            }

            // A negative product means the old and new percents lie on opposite sides of 50, i.e.
            // the item crossed the threshold; landing exactly on 50 does not count.
            if ((_viewsPositionProgressPercent[model] - PlayScrollSoundScrollThreshold) *
                (scrollPercent - PlayScrollSoundScrollThreshold) < 0)
            {
                _scrollSoundStates.ToState("on");
                _viewsPositionProgressPercent[model] = scrollPercent;
            }
        }

        private IDisposable NotifyScrolling()
        {
            // Mutes default scroll events, raises ScrollStarted unless a scroll is already in
            // progress, and returns a handle whose disposal raises ScrollFinished and unmutes.
            _isDefaultScrollEventsEnabled = false;

            TryRaiseScrollStarted();

            return new DisposableSource(() =>
            {
                RaiseScrollFinished();
                _isDefaultScrollEventsEnabled = true;
            });
        }
    }
}
