/*
 * Shows a scrollable tooltip listing pantry passes plus an optional benefit row, and reports the
 * chosen pass through PantryPassSelected. WithPantryPasses must run first, because it builds the
 * TableNode whose binding creates the pass and benefit cells. SetPantryPasses then rebuilds the
 * view models, sorts them and replaces the table's data model. ShowAsync and HideAsync toggle
 * IsShown, add or remove the input manager listener, and drive the "show" and "hide" states. While
 * the tooltip is shown, a touch outside both the touch area and the ignored buttons hides it, as
 * does a wheel event outside the touch area.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using BB.Features.Infra;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne.Scene.Components;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryPassesTooltipView : UiControl, IChefPantryPassesTooltipView
    {
        /// <summary>
        /// Passed as the count for the pass-cell entry in the table binding; the benefit entry gets
        /// 1.
        /// </summary>
        private const int VisibleItemsCount = 3;

        private readonly IUiFactory _uiFactory;
        private readonly IControlComponentHolder _tooltip;
        private readonly IControlComponentHolder _tooltipLook;
        private readonly ContainerNode _tableContainer;
        private readonly AbstractNode _itemBounds;
        private readonly AbstractScrollBarNode _scrollBar;
        private readonly AbstractButtonNode _tooltipTouchArea;
        private readonly InputManager _inputManager;

        private TableNode _pantryPassesTable;
        /// <summary>
        /// Starts as an empty array so that Any in OnPropagatingEvent works even if
        /// WithButtonsToIgnoreTooltipHiding is never called.
        /// </summary>
        private AbstractButtonNode[] _buttonsToIgnoreTooltipHiding = Array.Empty<AbstractButtonNode>();
        private ChefPantryPassViewModel[] _viewModels;
        private ChefPantryPassBenefitViewModel _benefitViewModel;
        /// <summary>
        /// Null until SetPantryPasses runs with a benefit, and reset to null by an update without
        /// one, so the animation compares only consecutive updates that both have a benefit.
        /// </summary>
        private bool? _wasBenefitActiveOnLastUpdate;

        /// <summary>
        /// A no-op default handler lets Invoke run without a null check.
        /// </summary>
        public event Action<ChefPantryPassModel> PantryPassSelected = _ => { };

        public ChefPantryPassesTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager, IUiFactory uiFactory)
            : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;
            _inputManager = inputManager;
            _tooltip = rootNode.FindByIdAndVerify<IControlComponentHolder>("pp_tooltip");
            _tooltipLook = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_count");
            _tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_container");
            _itemBounds = rootNode.FindByIdAndVerify<AbstractNode>("item_bounds");
            _scrollBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            _tooltipTouchArea = rootNode.FindByIdAndVerify<AbstractButtonNode>("touch");
        }

        private ChefPantryPassViewModel[] ViewModels
        {
            get => _viewModels;
            set
            {
                // The Clicked subscriptions move from the old array to the new one, so replaced
                // view models stop calling back; assigning null, as OnDispose does, only
                // unsubscribes.
                _viewModels?.ForEach(vm => vm.Clicked -= OnPantryPassClicked);
                _viewModels = value;
                _viewModels?.ForEach(vm => vm.Clicked += OnPantryPassClicked);
            }
        }

        private ChefPantryPassBenefitViewModel BenefitViewModel
        {
            get => _benefitViewModel;
            set
            {
                // Same handover as ViewModels, for the single benefit view model.
                if (_benefitViewModel != null)
                {
                    _benefitViewModel.Clicked -= OnPantryPassBenefitClicked;
                }

                _benefitViewModel = value;

                if (_benefitViewModel != null)
                {
                    _benefitViewModel.Clicked += OnPantryPassBenefitClicked;
                }
            }
        }

        public bool IsShown { get; private set; }

        public IChefPantryPassesTooltipView WithPantryPasses(string pantryPassPath, string pantryPassBenefitPath)
        {
            // The table fills the container, and each cell has a fixed size taken from the
            // "item_bounds" node, with no resizing.
            _pantryPassesTable = new TableNode(_tableContainer.Game, (IDataViewBinding)null, 0)
            {
                BoundingRect = _tableContainer.BoundingRect,
                DefaultColumnResizeMode = ResizeMode.NONE,
                DefaultRowResizeMode = ResizeMode.NONE,
                DefaultColumnWidth = _itemBounds.BoundingRect.Width,
                DefaultRowHeight = _itemBounds.BoundingRect.Height,
                VerticalBar = _scrollBar,
                ScrollBehaviour = new BounceableScrollBehavior(_tooltip.FramePulse),
                Binding = new TableNodeBindingBuilder()
                    .Add<ChefPantryPassViewModel, ChefPantryPassView>(() => _uiFactory.Create<ChefPantryPassView>(pantryPassPath, true), VisibleItemsCount)
                    .Add<ChefPantryPassBenefitViewModel, ChefPantryPassBenefitView>(() => _uiFactory.Create<ChefPantryPassBenefitView>(pantryPassBenefitPath, true), 1)
                    .Build()
            };
            _tableContainer.AddChild(_pantryPassesTable);

            return this;
        }

        public void SetPantryPasses(IEnumerable<ChefPantryPassModel> pantryPasses, ChefPantryPassBenefitModel pantryPassBenefit)
        {
            // pantryPasses must not be null, because Select throws on null.
            ViewModels = pantryPasses.Select(pp => new ChefPantryPassViewModel(pp)).ToArray();
            var hasBenefit = pantryPassBenefit != null;
            BenefitViewModel = hasBenefit ? new ChefPantryPassBenefitViewModel(pantryPassBenefit) : null;
            SortAndUpdatePantryPasses();
            // With 1 row the look is "one", with 2 rows "two", and with any other count, including
            // 0 or more than 3, "three".
            SetTooltipLook(ViewModels.Length + (hasBenefit ? 1 : 0));

            // For example, an active benefit followed by an update where it has expired gives
            // true; on the first update HasValue is false, so nothing plays.
            var shouldPlayUpdateAnimation = hasBenefit &&
                                            _wasBenefitActiveOnLastUpdate.HasValue &&
                                            _wasBenefitActiveOnLastUpdate.Value != pantryPassBenefit.IsActive;
            _wasBenefitActiveOnLastUpdate = pantryPassBenefit?.IsActive;

            if (shouldPlayUpdateAnimation)
            {
                // Runs after SortAndUpdatePantryPasses, so it looks for the benefit cell in the
                // newly assigned data model.
                AnimateBenefit();
            }
        }

        public async Task ShowAsync()
        {
            // Repeated calls while shown do nothing.
            if (IsShown)
            {
                return;
            }

            // Set before the await, so a second call made during the show animation returns early.
            IsShown = true;

            // We sort pantry passes when tooltip button is pressed and not in SetPantryPasses for perf optimization purposes.
            // SetPantryPasses could be called at unexpected time for example could be executed when other table
            // is removed from the scene and in this case we will remove listener from our table and we would not be
            // able to sort pantry pass list after timer expire and only sort on next call of SetPantryPasses.
            // Before sorting make sure that list is not already sorted.
            if (ViewModels.Length > 0 && !ViewModels[0].PantryPass.IsActive)
            {
                SortAndUpdatePantryPasses();
            }

            // Outside touches are tracked from the start of the show animation.
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            await _tooltip.ToStateAsync("show");
            // Runs after the "show" state completes, so the swipes play on the rows that are
            // visible.
            PlayLightSwipeAnimations();
        }

        public Task HideAsync()
        {
            if (!IsShown)
            {
                return Task.CompletedTask;
            }

            // The flag and the listener are cleared at once, before the hide animation finishes.
            IsShown = false;
            _inputManager.PropagatingEvent -= OnPropagatingEvent;

            return _tooltip.ToStateAsync("hide");
        }

        public IChefPantryPassesTooltipView WithButtonsToIgnoreTooltipHiding(AbstractButtonNode[] buttons)
        {
            _buttonsToIgnoreTooltipHiding = buttons;

            return this;
        }

        protected override void OnDispose()
        {
            _buttonsToIgnoreTooltipHiding = null;
            // Assigning null through the properties unsubscribes from every view model.
            ViewModels = null;
            BenefitViewModel = null;
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            _tableContainer.RemoveChild(_pantryPassesTable);
            base.OnDispose();
        }

        protected bool IsInTooltipArea(Point point)
        {
            return _tooltipTouchArea.IsInPoint(point);
        }

        /// <summary>
        /// An async void event handler; the awaited hide runs after the switch has already handed
        /// back control.
        /// </summary>
        private async void OnPropagatingEvent(Event @event)
        {
            switch (@event)
            {
                case TouchEvent touchEvent:
                    var point = touchEvent.Touch.Location;
                    if (IsInTooltipArea(point))
                    {
                        // A touch inside the tooltip's touch area keeps it open.
                        break;
                    }

                    // If user clicked on some specific buttons we should not close tooltip to prevent blink.
                    if (_buttonsToIgnoreTooltipHiding.Any(b => b.IsInPoint(point)))
                    {
                        break;
                    }

                    await HideAsync();
                    break;
                // A wheel event hides the tooltip only when it happens outside the touch area;
                // inside, it is left for scrolling.
                case WheelEvent wheelEvent when !IsInTooltipArea(wheelEvent.Touch.Location):
                    await HideAsync();
                    break;
            }
        }

        private void SetTooltipLook(int rowsCount)
        {
            if (rowsCount == 1)
            {
                _tooltipLook.ToState("one");
            }
            else if (rowsCount == 2)
            {
                _tooltipLook.ToState("two");
            }
            else
            {
                _tooltipLook.ToState("three");
            }
        }

        private void OnPantryPassClicked(ViewModelBase viewModel)
        {
            // Reports the model of the clicked pass row to subscribers.
            PantryPassSelected.Invoke((viewModel as ChefPantryPassViewModel).PantryPass);
        }

        private void OnPantryPassBenefitClicked(ViewModelBase viewModel)
        {
            PantryPassSelected.Invoke((viewModel as ChefPantryPassBenefitViewModel).PantryPass);
        }

        private void SortAndUpdatePantryPasses()
        {
            // Sorts with the view models' default comparison, reordering the array in place.
            Array.Sort(ViewModels);

            // In most cases this just refreshes table content. But when data is changed, for example amount,
            // it reinitialize table and bindings to make sure that table layout is updated.
            _pantryPassesTable.DataModel = new ChefPantryPassesTooltipTableModel(ViewModels, BenefitViewModel);
        }

        private void AnimateBenefit()
        {
            // The predicate accepts any benefit cell; the table model holds at most one benefit
            // row.
            if (_pantryPassesTable.TryFindView<ChefPantryPassBenefitView, ChefPantryPassBenefitViewModel>(_ => true, out var pantryPassView))
            {
                pantryPassView.AnimateBenefit();
            }
        }

        private void PlayLightSwipeAnimations()
        {
            // The visible items are copied so their index is stable; row i plays swipe state i,
            // for example 0, 1 and 2 for three visible rows.
            var visibleItems = _pantryPassesTable.CurrentVisibleItems.ToArray();
            for (int i = 0; i < visibleItems.Length; i++)
            {
                var scrollItem = visibleItems[i].ScrollItem;
                // Cells of other types are skipped.
                switch (scrollItem)
                {
                    case ChefPantryPassView view:
                        view.PlayLightSwipe(i);
                        break;
                    case ChefPantryPassBenefitView view:
                        view.PlayLightSwipe(i);
                        break;
                }
            }
        }
    }
}
