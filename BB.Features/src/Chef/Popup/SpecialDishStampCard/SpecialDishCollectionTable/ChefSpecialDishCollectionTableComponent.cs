/*
 * Runs a horizontal carousel of special dishes. It places a TableNode inside "item_container" with
 * a fixed-window horizontal scroll whose window is one item width and whose duration comes from
 * the "scrolling" state. On each scroll it computes a progress value for every visible view and
 * passes it to that view. It also moves focus to the view whose progress is within 0.1 of 0.5,
 * showing its upper text and updating the dish name label. The _isPopupInitializing flag is set
 * around programmatic data and offset changes, which suppresses the slide sound and the focus
 * animation. Dispose unsubscribes from the table and removes it from the container.
 */
using BB.Assets;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Components;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable
{
    internal class ChefSpecialDishCollectionTableComponent : IChefSpecialDishCollectionTableComponent, IDisposable
    {
        /// <summary>
        /// The focus window is 0.5 ± 0.1, so a view counts as focused while its progress lies
        /// strictly between 0.4 and 0.6.
        /// </summary>
        private const double FocusedDishScrollProgress                = 0.5;
        private const double FocusedDishScrollProgressTolerance       = 0.1;
        private const string DishScrollingSound                  = "on_dish_slide_old";
        private const string DishStopScrollingSound              = "off_dish_slide_old";
        /// <summary>
        /// Prefetch count used for both the past and future dish views; the active dish binding
        /// prefetches only one.
        /// </summary>
        private const int TableBindingPrefetchCount = 5;
        
        private readonly IUiFactory _uiFactory;

        private readonly TableNode _dishesTable;
        private readonly ContainerNode _tableContainer;
        private readonly ISpecialDishCollectionDishNameComponent _dishName;
        private readonly IControlComponentHolder _dishSlide;
        
        private readonly int _itemWidth;
        private readonly int _tableWidth;

        private IChefSpecialDishView _focusedDish;
        private ChefSpecialDishStampCardPopupMode _mode;
        private bool _isPopupInitializing;

        public ChefSpecialDishCollectionTableComponent(
            ContainerNode rootNode,
            IUiFactory uiFactory,
            Func<ContainerNode, ISpecialDishCollectionDishNameComponent> dishNameComponentFactory)
        {
            _uiFactory = uiFactory;
            _dishName = dishNameComponentFactory.Invoke(rootNode);
            _tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_container");
            _itemWidth = rootNode.FindByIdAndVerify<ContainerNode>("item_bounds").BoundingRect.Width;
            _dishSlide = rootNode.FindByIdAndVerify<IControlComponentHolder>("sounds");
            _tableWidth = _tableContainer.BoundingRect.Width;
            // The scroll duration is read from the "scrolling" state of the "states" holder, so a
            // table scroll lasts as long as that item animation.
            int itemAnimationDuration = (int) rootNode.FindByIdAndVerify<IControlComponentHolder>("states").FindStateDuration("scrolling");

            // The table takes the container's bounds and uses the item width as its column width
            // and scroll window.
            _dishesTable = new TableNode(rootNode.Game, null)
            {
                BoundingRect = _tableContainer.BoundingRect,
                DefaultColumnWidth = _itemWidth,
                DefaultColumnResizeMode = ResizeMode.ToContent,
                ScrollBehaviour = new FixedWindowScrollBehaviour(
                    ScrollMode.Horizontal,
                    _itemWidth,
                    _tableContainer.GetFramePulse(),
                    scrollDurationMs: itemAnimationDuration),
            };

            _dishesTable.Scroll += OnScroll;
            _dishesTable.ScrollBehaviour.ScrollFinished += FinishDishTableScroll;
            _tableContainer.AddChild(_dishesTable);
        }

        private void OnScroll(Vector2D contentOffset)
        {
            // The slide sound starts only for user scrolling where the focused dish is off centre,
            // or where no dish is focused.
            if (IsScrollSoundNeeded(contentOffset))
            {
                _dishSlide.ToState(DishScrollingSound);
            }
            UpdateScroll( contentOffset);
        }

        private bool IsScrollSoundNeeded(Vector2D contentOffset)
        {
            if (_isPopupInitializing)
            {
                return false;
            }
            
            // Example: a focused dish at progress 0.55 gives a distance of 0.05, so no sound
            // plays. At 0.7 the distance is 0.2, so the sound plays.
            return _focusedDish == null || Math.Abs(GetNewScrollPosition(_focusedDish, contentOffset) - FocusedDishScrollProgress) > FocusedDishScrollProgressTolerance;
        }

        /// <summary>
        /// Each view-model type maps to its own view template. Rows whose model is a past, active
        /// or future dish model get the matching view.
        /// </summary>
        public void InitializeTemplates(
            string pastDishTemplatePath,
            string activeDishTemplatePath,
            string futureDishTemplatePath)
        {
            _dishesTable.Binding = new TableNodeBindingBuilder()
                .Add<ChefPastSpecialDishViewModel, ChefPastSpecialDishView>(() => 
                    _uiFactory.Create<ChefPastSpecialDishView>(pastDishTemplatePath, true), TableBindingPrefetchCount)
                .Add<ChefActiveSpecialDishViewModel, ChefActiveSpecialDishView>(() => 
                    _uiFactory.Create<ChefActiveSpecialDishView>(activeDishTemplatePath, true), 1)
                .Add<ChefFutureSpecialDishViewModel, ChefFutureSpecialDishView>(() => 
                    _uiFactory.Create<ChefFutureSpecialDishView>(futureDishTemplatePath, true), TableBindingPrefetchCount)
                .Build();
        }

        public void SetMode(ChefSpecialDishStampCardPopupMode mode)
        {
            _mode = mode;
        }

        /// <summary>
        /// Progress is recomputed right after assigning the data, for the current offset. Because
        /// the flag is set, any dish focused at this point shows its text without animation and
        /// without sound.
        /// </summary>
        public void UpdateTableDataModel(IReadOnlyList<ChefSpecialDishViewModelBase> models)
        {
            _isPopupInitializing = true;
            _dishesTable.DataModel = new ChefSpecialDishCollectionTableViewModel(models);
            UpdateScroll(_dishesTable.ContentOffset);
            _isPopupInitializing = false;
        }

        /// <summary>
        /// Example: index 3 with an item width of 200 sets the offset to 600. The flag keeps any
        /// Scroll event raised by the setter silent and unanimated.
        /// </summary>
        public void ScrollToDish(int index)
        {
            _isPopupInitializing = true;
            _dishesTable.ContentOffset = new Vector2D(_itemWidth * index, 0);
            _isPopupInitializing = false;
        }

        /// <summary>
        /// Only an active focused dish has its upper text hidden. Any other focused view, or no
        /// focus at all, is left as is.
        /// </summary>
        public void SetSpecialDishExpired()
        {
            if (_focusedDish is ChefActiveSpecialDishView focusedActiveDish)
            {
                focusedActiveDish.HideUpperText();
            }
        }

        /// <summary>
        /// Returns a completed task when nothing is focused or the focused view is not the active
        /// dish.
        /// </summary>
        public Task PlayCheckmarkAnimationAsync()
        {
            if (!(_focusedDish is ChefActiveSpecialDishView activeSpecialDish))
            {
                return Task.CompletedTask;
            }
            return activeSpecialDish.PlayCheckmarkAnimationAsync();
        }

        public void Dispose()
        {
            _dishesTable.ScrollBehaviour.ScrollFinished -= FinishDishTableScroll;
            _dishesTable.Scroll -= OnScroll;
            _tableContainer.RemoveChild(_dishesTable, ComponentRemoveMode.ReleaseUnmanaged);
        }

        /// <summary>
        /// Unfocus runs before focus for each view, so a dish leaving the centre clears
        /// _focusedDish before another view can take the focus.
        /// </summary>
        private void UpdateScroll(Vector2D contentOffset)
        {
            foreach (var (view, model) in _dishesTable.GetVisibleViewModelPairs<IChefSpecialDishView, ChefSpecialDishViewModelBase>())
            {
                double progress = GetNewScrollPosition(view, contentOffset);
                view.SetScrollProgress(progress);
                UnfocusDishIfNeeded(view, progress);
                FocusDishIfNeeded(view, model, progress);
            }
        }

        /// <summary>
        /// Progress grows by 1 for each item width the view moves right. Example: table width 600,
        /// item width 200, PositionX 400, offset 200: 400 - 200 = 200, (300 - 200) / 200 = 0.5, 1 -
        /// 0.5 = 0.5.
        /// </summary>
        private double GetNewScrollPosition(IChefSpecialDishView view, Vector2D contentOffset)
        {
            float dishCentralXCoordinate = view.PositionX - contentOffset.X;
            return 1 - (_tableWidth / 2.0 - dishCentralXCoordinate) / _itemWidth;
        }

        /// <summary>
        /// Only the focused view can lose focus. Its upper text and the dish name are hidden once
        /// it leaves the window.
        /// </summary>
        private void UnfocusDishIfNeeded(IChefSpecialDishView view, double scrollProgress)
        {
            if (view == _focusedDish && Math.Abs(scrollProgress - FocusedDishScrollProgress) > FocusedDishScrollProgressTolerance)
            {
                _focusedDish.HideUpperText();
                _focusedDish = null;
                _dishName.Hide();
            }
        }

        private void FinishDishTableScroll()
        {
            _dishSlide.ToState(DishStopScrollingSound);
        }

        /// <summary>
        /// The check uses a strict &lt; while unfocusing uses &gt;, so a distance of exactly 0.1
        /// neither gains nor loses focus. Active dishes show their name and show upper text only
        /// when not expired. Past dishes show both. Future dishes show upper text and hide the
        /// name.
        /// </summary>
        private void FocusDishIfNeeded(IChefSpecialDishView view, ChefSpecialDishViewModelBase model, double scrollProgress)
        {
            if (Math.Abs(scrollProgress - FocusedDishScrollProgress) < FocusedDishScrollProgressTolerance && view != _focusedDish)
            {
                _focusedDish = view;
                bool needAnimation = !_isPopupInitializing;

                switch (model)
                {
                    case ChefActiveSpecialDishViewModel activeDishViewModel:
                        _dishName.Show(activeDishViewModel.Name);
                        if (!activeDishViewModel.Expired)
                        {
                            view.ShowUpperText(needAnimation);
                        }
                        break;
                    case ChefPastSpecialDishViewModel pastDishViewModel:
                        _dishName.Show(pastDishViewModel.Name);
                        view.ShowUpperText(needAnimation);
                        break;
                    case ChefFutureSpecialDishViewModel _:
                        view.ShowUpperText(needAnimation);
                        _dishName.Hide();
                        break;
                }
            }
        }
    }
}
