/*
 * Drives a paged stamp table: it resolves named scene nodes, then wires the arrow and dot buttons
 * to SetActivePage. SetActivePage moves the indicator and dot state machines and raises
 * PageSelected with the page index. The subscriber answers by assigning DataModel, which swaps the
 * table's model and toggles between the "no_stamps" and "default" states and the scroll bar's
 * visibility. Cells are drawn by a TableNode that fills the icons placeholder and takes pooled
 * cells through StampBinding. _currentPageIndex is shared by the arrow handlers and SetActivePage.
 */
using BB.Assets;
using BB.Features.Passport.Common;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Features.Passport.Tabs.UserInfo.Stamps.Views
{
    /// <summary>
    /// Four-page stamp grid with left and right arrows and page dots; the page count comes from the
    /// dot arrays, which must stay the same length and in the same order.
    /// </summary>
    [SceneResource("external/features/passport/passport", "page_stamps.object")]
    internal class StampsView : UiControl, IStampsView
    {
        #region View

        /// <summary>
        /// Each node field in this region is assigned in InitializeComponents by looking up the id
        /// that equals its name without the leading underscore.
        /// </summary>
        private ControlNode _stamps_table_states;

        private ButtonNode _btn_check1;

        private ButtonNode _btn_check2;

        private ButtonNode _btn_check3;

        private ButtonNode _btn_check0;

        private ButtonNode _btn_left;

        private ButtonNode _btn_right;

        private ControlNode _indicator;

        private ContainerNode _stamp_fields;

        private ControlNode _scroll_bar_container;

        private BitmapTextNode _tf_stamps;

        private MultilineTtfTextNode _tf_category;

        private ContainerNode _icons_field_ph;

        private SpriteScrollBarNode _scroll_bar;

        #endregion



        /// <summary>
        /// For example, 5 earned and 12 total gives "5/12 Stamps".
        /// </summary>
        private const string StampsDescriptionFormat = "{0}/{1} Stamps";

        /// <summary>
        /// Entry i sends the indicator to "st" plus i, so the array index equals the page index.
        /// </summary>
        private readonly Action[] _pageDots;

        /// <summary>
        /// Ordered btn_check0 to btn_check3 so that index i addresses dot i, even though the fields
        /// above are declared in a different order.
        /// </summary>
        private readonly Action[] _dotUpStates;

        private readonly Action[] _dotDisableStates;

        /// <summary>
        /// DataModel reads and writes through this node, so the table itself holds the current
        /// model.
        /// </summary>
        private readonly TableNode _tableNode;

        /// <summary>
        /// With four dot actions this is 4, so valid page indices run from 0 to 3.
        /// </summary>
        private readonly int _totalPages;

        /// <summary>
        /// Starts at 0, which is the page selected during construction.
        /// </summary>
        private int _currentPageIndex;



        /// <summary>
        /// Initialised with an empty delegate so it can be raised without a null check, including
        /// from the constructor before any subscriber exists.
        /// </summary>
        public event Action<int> PageSelected = delegate { };



        public StampsView(ContainerNode rootNode,
                          IHierarchicContentManager contentManager,
                          IUiFactory uiFactory)
            : base(rootNode, contentManager)
        {
            _pageDots = new Action[]
            {
                Indicator_St0,
                Indicator_St1,
                Indicator_St2,
                Indicator_St3
            };

            _dotUpStates = new Action[]
            {
                Btn_check0_Up,
                Btn_check1_Up,
                Btn_check2_Up,
                Btn_check3_Up
            };

            _dotDisableStates = new Action[]
            {
                Btn_check0_Dis,
                Btn_check1_Dis,
                Btn_check2_Dis,
                Btn_check3_Dis,
            };

            // Arrow navigation wraps within this count, so it must match the controller's tab
            // array.
            _totalPages = _pageDots.Length;

            // The arrows step one page at a time and wrap at either end.
            _btn_left.Clicked += OnLeftButtonClicked;
            _btn_right.Clicked += OnRightButtonClicked;

            // Each dot lambda passes a fixed index, so a dot click jumps directly to its page.
            _btn_check0.Clicked += () => SetActivePage(0);
            _btn_check1.Clicked += () => SetActivePage(1);
            _btn_check2.Clicked += () => SetActivePage(2);
            _btn_check3.Clicked += () => SetActivePage(3);

            // The cache is keyed by the StampTemplateView type, and the binding draws cells from
            // it for reuse.
            var cache = new PooledScrollItemCache();
            // Stamp cells are pooled; the pool is created with a size of 12.
            cache.RegisterPool<StampTemplateView>(new ObjectPool<IScrollItem>(() => uiFactory.Create<StampTemplateView>(), 12));

            var tableNode = new TableNode(Game, null);
            tableNode.SizeMode = SizeMode.Horizontal;

            _tableNode = tableNode;

            // Cells are square, with three per placeholder width, matching the three columns the
            // controller passes.
            var cellSize = _icons_field_ph.BoundingRect.Width / 3;
            // For example, a placeholder 600 wide gives cells of 600 / 3 = 200 in both width and
            // height.
            _tableNode.DefaultColumnWidth = cellSize;
            _tableNode.DefaultRowHeight = cellSize;
            // The binding receives the pooled cache so that table cells come from the pool.
            _tableNode.Binding = new StampBinding(cache);

            _tableNode.BoundingRect = _icons_field_ph.BoundingRect;
            // OnDataModelChanged queries this same bar to decide whether to show its container.
            _tableNode.VerticalBar = _scroll_bar;

            _icons_field_ph.AddChild(_tableNode);

            // Raises PageSelected during construction, before the controller has subscribed.
            SetActivePage(_currentPageIndex);

            // The empty state is shown until a non-null data model arrives.
            Stamps_table_states_NoStamps();
        }



        public IDataModel DataModel
        {
            get => _tableNode.DataModel;
            set
            {
                // Assigning the same model again is ignored and does not reset the scroll.
                if (_tableNode.DataModel == value)
                    return;

                // The model is stored before OnDataModelChanged runs, because that method reads it
                // back from the table node.
                _tableNode.DataModel = value;
                OnDataModelChanged();
            }
        }

        public void SetStampsDescription(int stamps, int totalStamps)
        {
            // Only the counts change here; the category text field is not touched.
            _tf_stamps.SetText(string.Format(StampsDescriptionFormat, stamps, totalStamps));
        }



        private void OnRightButtonClicked()
        {
            // From page 3, right wraps back to 0.
            _currentPageIndex += 1;
            if (_currentPageIndex >= _totalPages)
                _currentPageIndex = 0;

            SetActivePage(_currentPageIndex);
        }

        private void OnLeftButtonClicked()
        {
            // From page 0, left wraps to _totalPages - 1, which is 3.
            _currentPageIndex -= 1;
            if (_currentPageIndex < 0)
                _currentPageIndex = _totalPages - 1;

            SetActivePage(_currentPageIndex);
        }

        /// <summary>
        /// The selected dot is put into "dis" so it can't be clicked again; the others go back to
        /// "up".
        /// </summary>
        private void SetActivePage(int index)
        {
            // Storing the index lets arrow navigation continue from a page that was picked with a
            // dot.
            _currentPageIndex = index;
            _pageDots[index]();

            // For index 2, dot 2 is sent "dis" while dots 0, 1 and 3 are sent "up".
            for (int i = 0; i < _pageDots.Length; i++)
            {
                if (i == index)
                    _dotDisableStates[i]();
                else
                    _dotUpStates[i]();
            }

            // Raised after the visuals are updated, so a subscriber that sets DataModel here sees
            // the new page already marked.
            PageSelected(index);
        }



        private void OnDataModelChanged()
        {
            // The controller passes null for a tab with no stamps; the scroll bar container is
            // left in whatever state it already had.
            if (_tableNode.DataModel == null)
            {
                Stamps_table_states_NoStamps();
                return;
            }

            // Scrolls back to the top on each page change before deciding whether the scroll bar
            // is needed.
            _tableNode.ContentOffset = Vector2D.Zero;
            // The table is switched to "default" before the scroll check, so the check sees the
            // new model laid out from offset zero.
            Stamps_table_states_Default();

            // The container is shown only when the new content is larger than the visible area.
            if (_scroll_bar.NumericBar.HasScrollingContent())
            {
                Scroll_bar_container_Show();
            }
            else
            {
                Scroll_bar_container_Hide();
            }
        }



        private void Stamps_table_states_Default()
        {
            _stamps_table_states.StateMachine.SendEvent(@"default");
        }

        /// <summary>
        /// Each helper below comes in a pair: the plain version sends the event straight to the
        /// node's state machine, while the _Async version returns the task from SendEventAsync for
        /// the same node and event.
        /// </summary>
        private Task Stamps_table_states_Default_Async()
        {
            return SendEventAsync(_stamps_table_states, "default");
        }

        private void Stamps_table_states_NoStamps()
        {
            _stamps_table_states.StateMachine.SendEvent(@"no_stamps");
        }

        private Task Stamps_table_states_NoStamps_Async()
        {
            return SendEventAsync(_stamps_table_states, "no_stamps");
        }

        private void Scroll_bar_container_Show()
        {
            _scroll_bar_container.StateMachine.SendEvent(@"show");
        }

        private Task Scroll_bar_container_Show_Async()
        {
            return SendEventAsync(_scroll_bar_container, "show");
        }

        private void Scroll_bar_container_Hide()
        {
            _scroll_bar_container.StateMachine.SendEvent(@"hide");
        }

        private Task Scroll_bar_container_Hide_Async()
        {
            return SendEventAsync(_scroll_bar_container, "hide");
        }

        /// <summary>
        /// The "up" and "dis" helpers for the dot buttons are reached from SetActivePage through
        /// the arrays built in the constructor.
        /// </summary>
        private void Btn_check1_Up()
        {
            _btn_check1.StateMachine.SendEvent(@"up");
        }

        private Task Btn_check1_Up_Async()
        {
            return SendEventAsync(_btn_check1, "up");
        }

        private void Btn_check1_Dis()
        {
            _btn_check1.StateMachine.SendEvent(@"dis");
        }

        private Task Btn_check1_Dis_Async()
        {
            return SendEventAsync(_btn_check1, "dis");
        }

        private void Btn_check2_Up()
        {
            _btn_check2.StateMachine.SendEvent(@"up");
        }

        private Task Btn_check2_Up_Async()
        {
            return SendEventAsync(_btn_check2, "up");
        }

        private void Btn_check2_Dis()
        {
            _btn_check2.StateMachine.SendEvent(@"dis");
        }

        private Task Btn_check2_Dis_Async()
        {
            return SendEventAsync(_btn_check2, "dis");
        }

        private void Btn_check3_Up()
        {
            _btn_check3.StateMachine.SendEvent(@"up");
        }

        private Task Btn_check3_Up_Async()
        {
            return SendEventAsync(_btn_check3, "up");
        }

        private void Btn_check3_Dis()
        {
            _btn_check3.StateMachine.SendEvent(@"dis");
        }

        private Task Btn_check3_Dis_Async()
        {
            return SendEventAsync(_btn_check3, "dis");
        }

        private void Btn_check0_Up()
        {
            _btn_check0.StateMachine.SendEvent(@"up");
        }

        private Task Btn_check0_Up_Async()
        {
            return SendEventAsync(_btn_check0, "up");
        }

        private void Btn_check0_Dis()
        {
            _btn_check0.StateMachine.SendEvent(@"dis");
        }

        private Task Btn_check0_Dis_Async()
        {
            return SendEventAsync(_btn_check0, "dis");
        }

        private void Btn_left_Up()
        {
            _btn_left.StateMachine.SendEvent(@"up");
        }

        private Task Btn_left_Up_Async()
        {
            return SendEventAsync(_btn_left, "up");
        }

        private void Btn_right_Up()
        {
            _btn_right.StateMachine.SendEvent(@"up");
        }

        private Task Btn_right_Up_Async()
        {
            return SendEventAsync(_btn_right, "up");
        }

        /// <summary>
        /// The "st0" to "st3" helpers are invoked through _pageDots with the page index.
        /// </summary>
        private void Indicator_St0()
        {
            _indicator.StateMachine.SendEvent(@"st0");
        }

        private Task Indicator_St0_Async()
        {
            return SendEventAsync(_indicator, "st0");
        }

        private void Indicator_St1()
        {
            _indicator.StateMachine.SendEvent(@"st1");
        }

        private Task Indicator_St1_Async()
        {
            return SendEventAsync(_indicator, "st1");
        }

        private void Indicator_St2()
        {
            _indicator.StateMachine.SendEvent(@"st2");
        }

        private Task Indicator_St2_Async()
        {
            return SendEventAsync(_indicator, "st2");
        }

        private void Indicator_St3()
        {
            _indicator.StateMachine.SendEvent(@"st3");
        }

        private Task Indicator_St3_Async()
        {
            return SendEventAsync(_indicator, "st3");
        }

        /// <summary>
        /// Node fields must be resolved before base initialisation; the constructor body uses them
        /// afterwards.
        /// </summary>
        protected override void InitializeComponents()
        {
            #region Initialization

            // The ids are looked up on the root first, because later lookups search inside nodes
            // found here.
            _stamps_table_states = _rootNode.FindById<ControlNode>("stamps_table_states");
            _btn_check1 = _rootNode.FindById<ButtonNode>("btn_check1");
            _btn_check2 = _rootNode.FindById<ButtonNode>("btn_check2");
            _btn_check3 = _rootNode.FindById<ButtonNode>("btn_check3");
            _btn_check0 = _rootNode.FindById<ButtonNode>("btn_check0");
            _btn_left = _rootNode.FindById<ButtonNode>("btn_left");
            _btn_right = _rootNode.FindById<ButtonNode>("btn_right");
            _indicator = _rootNode.FindById<ControlNode>("indicator");
            // Lookups that search inside _stamps_table_states, _indicator, _stamp_fields and
            // _scroll_bar_container only work once those parent fields have been assigned, so the
            // order of these lines matters.
            _stamp_fields = _stamps_table_states.FindById<ContainerNode>("stamp_fields");
            _scroll_bar_container = _stamps_table_states.FindById<ControlNode>("scroll_bar_container");
            _tf_stamps = _indicator.FindById<BitmapTextNode>("tf_stamps");
            _tf_category = _indicator.FindById<MultilineTtfTextNode>("tf_category");
            _icons_field_ph = _stamp_fields.FindById<ContainerNode>("icons_field_ph");
            _scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");

            #endregion

            // The base initialisation runs only after every node field has been assigned.
            base.InitializeComponents();
        }
    }
}
