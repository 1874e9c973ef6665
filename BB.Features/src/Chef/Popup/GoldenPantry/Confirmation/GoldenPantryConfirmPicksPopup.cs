/*
 * Shows a popup that lists picked ingredients on scrollable shelves and turns two buttons into
 * click events whose meaning depends on the current mode. Callers give the table its shelf view
 * factory through ConfigureIngredientsTable, pass the shelf models to SetIngredients, and pick a
 * mode with one of the three Set...PicksUsedMode methods. Each mode method moves the state holder
 * and sets the flag that the button handlers read. On scrolling, each visible shelf's position is
 * mapped onto a 0 to 100 percent scale, and the scroll sound state is triggered when a shelf
 * crosses the middle of that scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Activation.Sound;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal class GoldenPantryConfirmPicksPopup : Popup<Unit>, IGoldenPantryConfirmPicksPopup, ICancallable
    {
        private const int MaxVisibleIngredientLines = 3;
        /// <summary>
        /// Midpoint of the percent scale computed in UpdateShelvesScrollProgress; a shelf crossing
        /// it triggers the scroll sound.
        /// </summary>
        const float PlayScrollSoundScrollThreshold = 50;

        /// <summary>
        /// SetIngredients hides the scrollbar when the shelf count is below this, so with zero or
        /// one shelf.
        /// </summary>
        private const float MinimumScrollableRowsAmount = 2f;

        private readonly IUiFactory _uiFactory;
        private readonly IControlComponentHolder _statesHolder;
        private readonly TableNode _shelfTable;
        private readonly AbstractScrollBarNode _scrollBar;
        private readonly IControlComponentHolder _popupControl;
        private readonly IControlComponentHolder _scrollSoundStates;
        private readonly int _contentOffsetTopBound;
        private readonly int _contentOffsetBottomBound;

        private readonly AbstractNode _itemBounds;
        private readonly ContainerNode _itemsContainer;
        
        /// <summary>
        /// Last recorded percent for each shelf model. It is seeded the first time a shelf is seen
        /// and changes only when the shelf crosses the threshold.
        /// </summary>
        private readonly Dictionary<GoldenPantryConfirmationShelfTableModel, float> _viewsPositionProgressPercent = new Dictionary<GoldenPantryConfirmationShelfTableModel, float>();

        /// <summary>
        /// Read by both button handlers; only SetAllPicksUsedMode sets it to true.
        /// </summary>
        private bool _allPicksUsedMode;
        

        /// <summary>
        /// Starting with a no-op handler lets the handlers raise these events without a null check.
        /// </summary>
        public event Action<GoldenPantryClickEvent> ChangePicksClicked = _ => { };
        public event Action<GoldenPantryClickEvent> ConfirmedClicked = _ => { };

        public GoldenPantryConfirmPicksPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;
            _scrollSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scroll_sound");            
            _statesHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("states");
            _scrollBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            _popupControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _itemsContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_container");
            _itemBounds = _rootNode.FindByIdAndVerify<AbstractNode>("item_bounds");
            // Every node with this id gets the handler, not just the first one found.
            rootNode
                .FindAllById<AbstractButtonNode>("btn_left")
                .ForEach(b => b.Clicked += OnLeftButtonClicked);
            rootNode
                .FindAllById<AbstractButtonNode>("btn_right")
                .ForEach(b => b.Clicked += OnRightButtonClicked);

            var containerBoundingRect = _itemsContainer.BoundingRect;
            _shelfTable = CreateTableNode();
            _shelfTable.Scroll += OnScroll;
            
            // These bounds give the range that maps a shelf's Y onto percent. The top bound is
            // minus the container height, and the bottom bound is the table height, which equals
            // the container height because CreateTableNode copies the container's rect.
            _contentOffsetTopBound = -containerBoundingRect.Height;
            _contentOffsetBottomBound = _shelfTable.BoundingRect.Height;
        }

        public void ConfigureIngredientsTable(
            string ingredientsTemplatePath, 
            string shelfPath)
        {
            // Each table row is a shelf model shown by a shelf view built from shelfPath, and each
            // view's ingredient slots come from ingredientsTemplatePath. The scroll progress code
            // reads these views back through GetVisibleViewModelPairs.
            _shelfTable.Binding = new TableNodeBindingBuilder()
                .Add<GoldenPantryConfirmationShelfTableModel, GoldenPantryConfirmationShelfView>(
                    () => _uiFactory.Create<GoldenPantryConfirmationShelfView>(shelfPath)
                        .WithIngredientTemplatePath(ingredientsTemplatePath),
                    4)
                .Build();
        }

        public void SetIngredients(GoldenPantryConfirmationTableViewModel shelves)
        {
            _shelfTable.DataModel = shelves;

            if (shelves.RowsCount < MinimumScrollableRowsAmount)
            {
                _rootNode.FindByIdAndVerify<ContainerNode>("scrollbar_mc").Hidden = true;
            }
            // Records each visible shelf's starting percent, so the first scroll has a baseline to
            // compare against.
            UpdateShelvesScrollProgress(_shelfTable.ContentOffset);
        }

        public void SetAllPicksUsedMode()
        {
            _allPicksUsedMode = true;
            // The handlers check for the pp_are_you_done state that SetSomePicksUsedMode enters,
            // so each mode's state id matters.
            _statesHolder.ToState("pp_great_picks");
        }

        public void SetSomePicksUsedMode()
        {
            _allPicksUsedMode = false;
            _statesHolder.ToState("pp_are_you_done");
        }

        public void SetNonePicksUsedMode()
        {
            _allPicksUsedMode = false;
            _statesHolder.ToState("pp_wait_a_second");
        }

        public void UpdateIngredients()
        {
            _shelfTable.DataModel.Invalidate();
        }

        public Task ShowAsync() => _popupControl.ToStateAsync("show");

        public Task HideAsync() => _popupControl.ToStateAsync("hide");

        private void OnLeftButtonClicked()
        {
            // With all picks used, the left button means change picks. Otherwise it means pick
            // later and is raised through ConfirmedClicked.
            if (_allPicksUsedMode)
            {
                ChangePicksClicked(GoldenPantryClickEvent.ChangePicks);
                return;
            }
            // When some picks are used, the LastQuestion variant is sent; when none are used,
            // plain PickLater is sent.
            var state = _statesHolder.StateMachine.GetActiveStates().Any(s => s.Id == "pp_are_you_done")
                ? GoldenPantryClickEvent.PickLaterLastQuestion
                : GoldenPantryClickEvent.PickLater;
            ConfirmedClicked(state);
        }

        private void OnRightButtonClicked()
        {
            // With all picks used, the right button confirms. Otherwise it means pick now and is
            // raised through ChangePicksClicked, with the LastQuestion variant in the some-picks
            // state.
            if (_allPicksUsedMode)
            {
                ConfirmedClicked(GoldenPantryClickEvent.Confirmed);
                return;
            }
            var state = _statesHolder.StateMachine.GetActiveStates().Any(s => s.Id == "pp_are_you_done")
                ? GoldenPantryClickEvent.PickNowLastQuestion
                : GoldenPantryClickEvent.PickNow;
            ChangePicksClicked(state);
        }

        private TableNode CreateTableNode()
        {
            // The table fills the items container, and every cell takes the size of the
            // item_bounds node.
            var tableNode = new TableNode(_rootNode.Game)
            {
                BoundingRect = _itemsContainer.BoundingRect,
                DefaultColumnResizeMode = ResizeMode.None,
                DefaultRowResizeMode = ResizeMode.None,
                DefaultColumnWidth = _itemBounds.BoundingRect.Width,
                DefaultRowHeight = _itemBounds.BoundingRect.Height,
                VerticalBar = _scrollBar,
            };
            tableNode.ScrollBehaviour = new BounceableScrollBehavior(tableNode.FramePulse);
            _itemsContainer.AddChild(tableNode);

            return tableNode;
        }


        private void OnScroll(Vector2D contentOffset)
        {
            UpdateShelvesScrollProgress(contentOffset);
        }

        private void UpdateShelvesScrollProgress(Vector2D contentOffset)
        {
            foreach (var model in _shelfTable.GetVisibleViewModelPairs<GoldenPantryConfirmationShelfView, GoldenPantryConfirmationShelfTableModel>())
            {
                if (model.Item1 != null && model.Item2 != null)
                {
                    // v is the shelf's Y relative to the scrolled content. p maps v at the bottom
                    // bound to 0, v = 0 to 50, and v at the top bound to 100. With a container 400
                    // high, v = 100 gives 100*(400-100)/800 = 37.5, and v = -20 gives 52.5.
                    var v = model.Item1.PositionY - contentOffset.Y;
                    var p = 100 * (_contentOffsetBottomBound - v) / (_contentOffsetBottomBound - _contentOffsetTopBound);
                    ProcessScrollSound(model.Item2, p);
                }
            }
        }
        
        private void ProcessScrollSound(GoldenPantryConfirmationShelfTableModel model, float scrollPercent)
        {
            // A newly seen shelf is stored with its current percent, so it cannot trigger the
            // sound on that call.
            if (!_viewsPositionProgressPercent.ContainsKey(model))
            {
                _viewsPositionProgressPercent.Add(model, scrollPercent);
            }
            
            // char tick to play tickSound
            if ((_viewsPositionProgressPercent[model] - PlayScrollSoundScrollThreshold) * (scrollPercent - PlayScrollSoundScrollThreshold) < 0)
            {
                _scrollSoundStates.ToState("on");
                // The baseline is stored only on a crossing, so it always reflects the side last
                // crossed to and the sound plays once per crossing.
                _viewsPositionProgressPercent[model] = scrollPercent;
            }
        }

    }
}
