/*
 * Drives a horizontally scrolling strip of seed buttons inside a garden popup. The constructor
 * measures one seed column from item_bounds, sizes a SeedsMenuTableNode to a whole number of
 * columns, and wires the close, left and right buttons to a scroll behaviour that moves one column
 * at a time. Initialize sets the cell binding from the locked and unlocked layout paths, and
 * UpdateTableDataModel sets the view models, keeping the list so that indexes can be mapped back
 * to models. One expanded unlocked seed is tracked in _shownButton together with its IsShown flag.
 * While a seed is expanded, a global input handler collapses it when a touch lands over the table,
 * and every created cell shares one ingredients cache that Dispose cleans up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Views;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu
{
    internal class ChefGardenSeedsMenuTableComponent : IChefGardenSeedsMenuTableComponent
    {
        private readonly IUiFactory _uiFactory;

        private readonly AbstractButtonNode _leftButton;
        private readonly AbstractButtonNode _rightButton;
        private readonly ControlNode _seedMenu;
        private readonly FixedWindowScrollBehaviour _scrollBehavior;
        /// <summary>
        /// Width of one column, read from the item_bounds node. It is also given to the scroll
        /// behaviour, and the arrow buttons move the offset by exactly this amount.
        /// </summary>
        private readonly int _seedWidth;
        private readonly int _visibleSeedsCount;

        private readonly TableNode _seedsTable;

        private bool _isSeedMenuShown;

        private readonly InputManager _inputManager;
        private readonly Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> _ingredientsCache;

        /// <summary>
        /// Largest horizontal content offset: content width minus table width. With 8 columns of
        /// 100 and a 400-wide table it is 400. If the content is narrower than the table it goes
        /// negative, and the right arrow stays locked.
        /// </summary>
        private int MaxOffset => _seedsTable.ContentSize.Width - _seedsTable.BoundingRect.Width;

        /// <summary>
        /// The one expanded unlocked seed, or null. ShowButton and HideShownButton keep its IsShown
        /// flag in step with this reference.
        /// </summary>
        private ChefGardenSeedButtonUnlockedViewModel _shownButton;
        /// <summary>
        /// The last list passed to UpdateTableDataModel. ScrollToButton indexes into it, so it must
        /// be set before any non-negative scroll-to call.
        /// </summary>
        private IReadOnlyList<ChefGardenSeedButtonViewModelBase> _seedButtonViewModels;

        public event Action CloseClicked = () => { };

        public ChefGardenSeedsMenuTableComponent(ContainerNode rootNode, IUiFactory uiFactory, InputManager inputManager)
        {
            _uiFactory = uiFactory;
            _inputManager = inputManager;
            _ingredientsCache = new Dictionary<string, RemoteResourceNode<RemoteResourceContentView>>();

            _seedMenu = rootNode.FindByIdAndVerify<ControlNode>("seed_menu");

            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close");
            closeButton.Clicked += () => CloseClicked();

            _seedWidth = rootNode.FindByIdAndVerify("item_bounds").BoundingRect.Width;

            // OnScrollFinished, hooked here, is where table input is unblocked and the arrow
            // states are refreshed after every scroll.
            _scrollBehavior = new FixedWindowScrollBehaviour(ScrollMode.ScrollOnFrame, _seedWidth, rootNode.GetFramePulse(), false, 500);
            _scrollBehavior.ScrollFinished += OnScrollFinished;

            _leftButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_left");
            _leftButton.Clicked += OnLeftButtonClicked;

            _rightButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_right");
            _rightButton.Clicked += OnRightButtonClicked;

            var tableContainerNode = rootNode.FindByIdAndVerify<ContainerNode>("item_container");
            var tableContainerPointerEventsArea = rootNode.FindByIdAndVerify("pointer_events_area").BoundingRect;

            // Whole columns that fit in the container: the width ratio passed through Round. For
            // example, a 400-wide container and 100-wide seeds give 4. This count also sizes the
            // table and the view counts in CreateBinding.
            _visibleSeedsCount = (tableContainerNode.BoundingRect.Width / (float)_seedWidth).Round();

            // The table is made exactly _visibleSeedsCount columns wide instead of using the
            // container width, so the viewport holds whole columns. The pointer_events_area
            // rectangle lets the node forward some pointer events that fall outside its own
            // bounds.
            _seedsTable = new SeedsMenuTableNode(rootNode.Game, tableContainerPointerEventsArea)
            {
                BoundingRect = new Rectangle(new Size(_visibleSeedsCount * _seedWidth, tableContainerNode.BoundingRect.Height)),
                DefaultColumnResizeMode = ResizeMode.FullResize,
                DefaultColumnWidth = _seedWidth,
                ScrollBehaviour = _scrollBehavior
            };

            tableContainerNode.AddChild(_seedsTable);
        }

        public void Initialize(string lockedPath, string unlockedPath)
        {
            _seedsTable.Binding = CreateBinding(lockedPath, unlockedPath);
        }

        public void UpdateTableDataModel(IReadOnlyList<ChefGardenSeedButtonViewModelBase> seedButtonViewModels)
        {
            _seedButtonViewModels = seedButtonViewModels;
            _seedsTable.DataModel = new ChefGardenSeedsMenuTableViewModel(seedButtonViewModels);
            // The arrow states depend on content width, so they are refreshed each time the model,
            // and with it the column count, changes.
            UpdateScrollButtonsState();
        }

        public bool ShowMenu()
        {
            // Returns true only on the hidden-to-shown transition. Repeated calls while the menu
            // is shown return false and change nothing.
            var shouldShowTooltip = false;
            if (!_isSeedMenuShown)
            {
                _seedMenu.ToState("show");
                _isSeedMenuShown = true;
                shouldShowTooltip = true;
            }

            return shouldShowTooltip;
        }

        public void ScrollToButton(int viewIndex)
        {
            // Negative indexes do nothing.
            if (viewIndex < 0)
            {
                return;
            }

            var targetOffset = viewIndex * _seedWidth;

            // Scrolls only when the column starts left of the current offset, or at or beyond the
            // viewport width. With 100-wide seeds and a 400-wide viewport, index 5 gives 500 and
            // scrolls, while index 2 at offset 0 gives 200 and does not.
            if (_seedsTable.ContentOffset.X > targetOffset || targetOffset >= _seedsTable.ViewportSize.Width)
            {
                _scrollBehavior.ScrollTo(_seedsTable.GetColumnOffset(viewIndex));
            }

            // The as cast yields null for locked seeds, and ShowButton returns on null, so
            // scrolling to a locked seed expands nothing. Removal models still pass, because their
            // type derives from the unlocked one.
            var viewModel = _seedButtonViewModels[viewIndex] as ChefGardenSeedButtonUnlockedViewModel;
            // ShowButton runs unless this same model is already shown, so repeating the call does
            // not replay the show animation.
            if (_shownButton is not {IsShown: true} || _shownButton != viewModel)
            {
                ShowButton(viewModel);
            }
        }

        public void ScrollToShownButton()
        {
            // Finds the shown seed by matching Seed.Id rather than by reference, so a new
            // view-model object with the same Id still matches. With nothing shown, it scrolls to
            // the first seed.
            var shownButtonIndex = _shownButton is {IsShown: true} ? _seedButtonViewModels.IndexOf(btn => btn.Seed.Id == _shownButton.Seed.Id) : 0;
            ScrollToButton(shownButtonIndex);
        }

        public Task HideAsync()
        {
            if (!_isSeedMenuShown)
            {
                return Task.CompletedTask;
            }

            // The expanded seed is collapsed first, which also detaches the global input handler,
            // and only then does the menu enter its hide state.
            HideShownButton();

            _isSeedMenuShown = false;
            return _seedMenu.ToStateAsync("hide");
        }

        public void Dispose()
        {
            _seedsTable.ScrollBehaviour.ScrollFinished -= OnScrollFinished;
            _seedsTable.RemoveFromParent();

            _inputManager.PropagatingEvent -= OnPropagatingEvent;

            // Only cached ingredient nodes without a parent are disposed here. Nodes still
            // attached to a parent are not disposed by this call.
            _ingredientsCache.Values
                .Where(ingredient => !ingredient.HasParent())
                .ForEach(ingredient => ingredient.Dispose());
        }

        public void ShowButton(ChefGardenSeedButtonUnlockedViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            // Hiding the previous seed first also unsubscribes the input handler, so the += below
            // never adds it twice.
            HideShownButton();

            _shownButton = viewModel;
            _shownButton.IsShown = true;

            _inputManager.PropagatingEvent += OnPropagatingEvent;

            // If no view currently displays the model, only the IsShown flag is set. The cell view
            // reads that flag in its SetData and enters its show state when bound.
            if (_seedsTable.TryFindView((ChefGardenSeedButtonUnlockedViewModel vm) => _shownButton == vm, out IChefGardenSeedButtonUnlockedView view))
            {
                view.PlayShowAnimation();
                if (viewModel.ShouldShowPlantTooltip)
                {
                    view.ShowPlantTooltip();
                }
            }
        }

        public Task ShowSeedLockedTooltipAsync(IChefGardenLockedItemTooltip tooltip, ChefGardenSeedButtonLockedViewModel viewModel)
        {
            // Returns a completed task when no view currently displays the model, so awaiting
            // callers continue straight away.
            return _seedsTable.TryFindView((ChefGardenSeedButtonLockedViewModel vm) => viewModel == vm, out ChefGardenSeedButtonLockedView view)
                ? view.ShowTooltipAsync(tooltip)
                : Task.CompletedTask;
        }

        private void OnLeftButtonClicked()
        {
            // Table input stays blocked until OnScrollFinished, so cells cannot be clicked in the
            // middle of a scroll.
            _seedsTable.BlockEvents = true;
            _scrollBehavior.ScrollTo(_seedsTable.ContentOffset.X - _seedWidth);
        }

        private void OnRightButtonClicked()
        {
            _seedsTable.BlockEvents = true;
            _scrollBehavior.ScrollTo(_seedsTable.ContentOffset.X + _seedWidth);
        }

        private void OnScrollFinished()
        {
            _seedsTable.BlockEvents = false;
            UpdateScrollButtonsState();
        }

        private void UpdateScrollButtonsState()
        {
            // Each arrow switches to "locked" at its end of the range: the left one at offset 0,
            // the right one once the offset reaches MaxOffset.
            _leftButton.ToState(_seedsTable.ContentOffset.X > 0 ? "up" : "locked");
            _rightButton.ToState(_seedsTable.ContentOffset.X < MaxOffset ? "up" : "locked");
        }

        private void HideShownButton()
        {
            // Unsubscribes unconditionally, even with nothing shown. For a plain C# event,
            // removing a handler that was never added has no effect.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;

            if (_shownButton == null)
            {
                return;
            }

            if (_seedsTable.TryFindView((ChefGardenSeedButtonUnlockedViewModel vm) => _shownButton == vm, out IChefGardenSeedButtonUnlockedView view))
            {
                view.PlayHideAnimation();
            }

            // The flag is cleared even when no view was found, so a later SetData binds the cell
            // in its hidden state.
            _shownButton.IsShown = false;
            _shownButton = null;
        }

        private IDataViewBinding CreateBinding(string lockedPath, string unlockedPath)
        {
            // Both unlocked kinds load from unlockedPath, with the removal view switching its
            // btn_type to remove, while locked seeds load from lockedPath. The count passed with
            // each factory is one more than the visible column count for plain unlocked and locked
            // views, and 1 for the removal view.
            return new TableNodeBindingBuilder()
                .Add<ChefGardenSeedButtonUnlockedViewModel, ChefGardenSeedButtonUnlockedView>(
                    () => _uiFactory.Create<ChefGardenSeedButtonUnlockedView>(unlockedPath, true).WithIngredientsCache(_ingredientsCache),
                    _visibleSeedsCount + 1)
                .Add<ChefGardenSeedButtonUnlockedRemoveViewModel, ChefGardenSeedButtonUnlockedRemoveView>(
                    () => _uiFactory.Create<ChefGardenSeedButtonUnlockedRemoveView>(unlockedPath, true).WithIngredientsCache(_ingredientsCache),
                    1)
                .Add<ChefGardenSeedButtonLockedViewModel, ChefGardenSeedButtonLockedView>(
                    () => _uiFactory.Create<ChefGardenSeedButtonLockedView>(lockedPath, true).WithIngredientsCache(_ingredientsCache),
                    _visibleSeedsCount + 1)
                .Build();
        }

        private void OnPropagatingEvent(Event @event)
        {
            // A touch over the table collapses the expanded seed. This handler is subscribed only
            // between ShowButton and HideShownButton.
            if (@event is TouchEvent touch && _seedsTable.IsInPoint(touch.Touch.Location))
            {
                HideShownButton();
            }
        }
    }
    
    /// <summary>
    /// A table node that filters pointer events by position before its children see them. It
    /// extends its pointer area with a rectangle given in its own local space.
    /// </summary>
    internal class SeedsMenuTableNode :  TableNode
    {
        private readonly Rectangle _pointerEventsArea;

        public SeedsMenuTableNode(Game game, Rectangle pointerEventsArea)
            : base(game, binding: null, 0)
        {
            this._pointerEventsArea = pointerEventsArea;
        }

        protected override void ProceedToChildren(Event e)
        {
            // Pointer events inside the table reach the children, and touch events are then marked
            // with Ignore. Pointer events outside the table but inside the extra area reach the
            // children unchanged. All other pointer events are dropped, and non-pointer events
            // always pass.
            if (e is AbstractPointerEvent pointerEvent)
            {
                var worldPoint =  pointerEvent.Touch.Location;
                var isInPoint = IsInPoint(worldPoint);
                if (isInPoint)
                {
                    ProceedToChildrenInternal(e);
                    if (e is AbstractTouchEvent)
                    {
                        e.Ignore();
                    }
                }
                else if (IsPointerEventsAreaInPoint(worldPoint))
                {
                    ProceedToChildrenInternal(e);
                }
            }
            else
            {
                ProceedToChildrenInternal(e);
            }
        }
        
        private bool IsPointerEventsAreaInPoint(Point worldPoint)
        {
            var localPoint = new Vector2D(worldPoint);
            Vector2D innerTouch;
            // Maps the world point into the node's local space. If the world transform cannot be
            // inverted, the point counts as outside.
            return TransformModel.WorldTransform.TryInvertTransformVector(ref localPoint, out innerTouch) &&
                   _pointerEventsArea.Contains(innerTouch);
        }

        private void ProceedToChildrenInternal(Event e)
        {
            // Stops at the first child that accepts the event, so two overlapping children never
            // both handle it.
            ref var childNodes = ref SortedChildren.VisibleComponents;
            var childArray = childNodes.Collection;

            // send from higher to lower layers (z order)
            for (var i = childNodes.Count - 1; i >= 0; i--)
            {
                childArray[i].SendEvent(e);
                if (e.IsAccepted)
                {
                    break;
                }
            }
        }
    }
}
