/*
 * Shows a painter palette panel made of tabs, previous and next page buttons, a title, a
 * scrollable table of painters, a countdown and a buy-pack slot. The constructor looks up every
 * node by id under the root node, checks it with the Verify helpers, and turns button clicks into
 * this component's own events. Controllers drive it from outside. They assign TableModel, pick a
 * tab, set the title and availability, and await swipe or unlock animations. Each of these
 * switches a named state on one of the state holders.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Components
{
    using Monosyne;
    using Monosyne.Scene.Common;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    using BB.Features.Coloring.Common.DrawingEditor.Painters.Common;
    using BB.Features.Coloring.Common.Drawing.Components;
    using BB.Features.Coloring.Common.Utils;
    using BB.Features.Infra;
    using BB.Features.Views.Components;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.UI.ModelView;
    using BB.Utils;

    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    internal class ColoringPaintersComponent :
        TableComponent<IColoringPaintersTableModel>,
        IColoringPaintersComponent
    {
        #region Private data

        /// <summary>
        /// Keyed by the integer index that FindIndexed pairs with each btn_tab_ node. The same key
        /// is raised by TabButtonClicked and is used by SetSelectedTab to build the tab state name.
        /// </summary>
        private readonly Dictionary<int, AbstractButtonNode> _tabButtonNodes;
        private readonly AbstractButtonNode _previousButtonNode;
        private readonly AbstractButtonNode _nextButtonNode;
        private readonly IControlComponentHolder _tabContentStates;
        private readonly AbstractTextRendererNode _titleTextNode;
        private readonly IControlComponentHolder _packAvailabilityStates;
        private readonly IControlComponentHolder _swipeStates;

        #endregion

        #region Interface data

        /// <summary>
        /// Each event starts with an empty handler, so a click raises it without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event System.Action<int> TabButtonClicked = a => { };
        public event System.Action PreviousPageButtonClicked = () => { };
        public event System.Action NextPageButtonClicked = () => { };

        public ContainerNode BuyPackPlaceholder { get; set; }

        public IColoringDrawingAreaComponent SelectedPainterComponent { get; }
        public ICountdownComponent CountdownComponent { get; }
        #endregion

        #region Construction

        /// <summary>
        /// The base table component gets the color_data_cont container as its root. All other nodes
        /// are found under rootNode, so one root must hold the whole panel.
        /// </summary>
        public ColoringPaintersComponent(
            ContainerNode rootNode,
            ColoringPaintersDataViewBinding dataViewBinding) :
            base(rootNode.FindById<ContainerNode>("color_data_cont").VerifyElementNotNull("color_data_cont"))
        {

            _tabButtonNodes = rootNode.FindIndexed<AbstractButtonNode>("btn_tab_").VerifyElementsNotNullOrEmpty("btn_tab_");
            _previousButtonNode = rootNode.FindById<AbstractButtonNode>("btn_previous").VerifyElementNotNull("btn_previous");
            _nextButtonNode = rootNode.FindById<AbstractButtonNode>("btn_next").VerifyElementNotNull("btn_next");
            _tabContentStates = rootNode.FindById<IControlComponentHolder>("tab_content_states").VerifyElementNotNull("tab_content_states");
            _titleTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_title").VerifyElementNotNull("tf_title");
            _packAvailabilityStates = rootNode.FindById<IControlComponentHolder>("palette").VerifyElementNotNull("palette");
            _swipeStates = rootNode.FindById<IControlComponentHolder>("color_data_states").VerifyElementNotNull("color_data_states");
            BuyPackPlaceholder = rootNode.FindById<ContainerNode>("purchase_buy_pack_ph").VerifyElementNotNull("purchase_buy_pack_ph");

            SelectedPainterComponent = new ColoringDrawingAreaComponent("draw_selected", rootNode);
            CountdownComponent = new CountdownComponent(rootNode.FindById<ContainerNode>("timer").VerifyElementNotNull("timer"));

            // The lambda's kvp parameter is new for each pair, so each tab button raises its own
            // key, for example button 2 raises TabButtonClicked(2).
            _tabButtonNodes.ForEach(kvp => kvp.Value.Clicked += () => TabButtonClicked(kvp.Key));

            _previousButtonNode.Clicked += () => PreviousPageButtonClicked();
            _nextButtonNode.Clicked += () => NextPageButtonClicked();

            TableNode.VerticalBar = rootNode.FindById<AbstractScrollBarNode>("scroll_bar");

            // The binding is applied last, after every node, child component and click handler is
            // set up.
            SetBinding(dataViewBinding);
        }

        #endregion

        #region Event handling

        protected override void OnTableModelChanged()
        {
            base.OnTableModelChanged();

            // A new table model always starts scrolled to the top, so switching packs never keeps
            // the previous pack's offset.
            TableNode.ContentOffset = Vector2D.Zero;
        }

        #endregion

        #region Interface methods

        public void SetSelectedTab(int index)
        {
            // The index must be a key of the dictionary; an unknown index makes the indexer throw
            // before any state changes.
            var buttonNodeToSelect = _tabButtonNodes[index];
            // Every other button is turned off first, then the chosen one on, so exactly one tab
            // shows as selected. Index 2 also moves the content holder to state "tab_2".
            _tabButtonNodes.Values.Where(bn => bn != buttonNodeToSelect).ForEach(b =>
                ColoringUtils.ChangeButtonState(b, false));

            ColoringUtils.ChangeButtonState(buttonNodeToSelect, true);

            _tabContentStates.ToState($"tab_{index}");
        }

        public void SetTitle(string value) => _titleTextNode.SetText(value);

        /// <summary>
        /// Only two states are used here: "default" when the pack is usable, "locked" otherwise.
        /// </summary>
        public void SetPanelAvailability(bool isAvailable) =>
            _packAvailabilityStates.ToState(isAvailable ? "default" : "locked");

        public void SetNavigationButtonsAvailability(bool isAvailable)
        {
            // Disabling navigation blocks events on every tab button and both page buttons
            // together, so no page or tab change can start during an animation or lock.
            _tabButtonNodes.Values.ForEach(b => b.BlockEvents = !isAvailable);
            _previousButtonNode.BlockEvents = !isAvailable;
            _nextButtonNode.BlockEvents = !isAvailable;
        }

        /// <summary>
        /// The state name is built from both flags. For example, toLeft true and isBack false gives
        /// "swipe_left", while toLeft false and isBack true gives "swipe_right_back".
        /// </summary>
        public Task AnimateSwitchAsync(bool toLeft, bool isBack) =>
            _swipeStates.ToStateAsync($"swipe_{(toLeft ? "left" : "right")}{(isBack ? "_back" : "")}");

        /// <summary>
        /// Uses the same holder as SetPanelAvailability, so a later SetPanelAvailability call
        /// replaces the "unlock" state.
        /// </summary>
        public Task AnimateUnlockAsync() => _packAvailabilityStates.ToStateAsync("unlock");

        #endregion
    }
}
