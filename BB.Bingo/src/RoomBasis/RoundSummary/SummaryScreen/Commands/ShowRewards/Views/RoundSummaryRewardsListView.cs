/*
 * Lays out reward rows in a scene-backed list window. SetListRowViews picks one of four layout
 * states from the row count and parents each row to the placeholder with the same index.
 * ShowRewardsAsync moves the window to its show state. The constructor collects the placeholders
 * by name pattern, while InitializeComponents binds the named nodes that the layout event helpers
 * use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views
{
    [SceneResource("builtin/bingo/round_summary", "rewards_list_win.object")]
    internal class RoundSummaryRewardsListView : UiControl, IRoundSummaryRewardsListView
    {
        /// <summary>
        /// Upper bounds of the layout bands: up to 4 rows, exactly 5, up to 7, and anything above
        /// uses the ten-row layout.
        /// </summary>
        private const int RowsX4 = 4;
        private const int RowsX5 = 5;
        private const int RowsX7 = 7;

        private readonly List<ContainerNode> _iconItemPlaceholders;
        private readonly IControlComponentHolder _rewardsListStates;

        public RoundSummaryRewardsListView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardsListStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rewards_list_win");
            // Placeholders matched by the icon_item_{0} pattern; row i of a list is parented to
            // element i of this list.
            _iconItemPlaceholders = _rootNode.FindByIndexFormat<ContainerNode>("icon_item_{0}").ToList();
        }

        public IReadOnlyCollection<IRoundSummaryRewardsListRowView> ListRows { get; private set; }

        public void SetListRowViews(IReadOnlyCollection<IRoundSummaryRewardsListRowView> listRows)
        {
            ListRows = listRows;

            // The layout is chosen before any row is added to a placeholder.
            SelectLayout(listRows.Count);

            // The row count must not exceed the number of placeholders found, or the list indexer
            // throws partway through and leaves the earlier rows attached.
            for (var i = 0; i < listRows.Count; i++)
            {
                // ElementAt is used because IReadOnlyCollection has no indexer.
                var row = listRows.ElementAt(i);

                GetListRowPlaceholder(i).AddChild(row);
            }
        }

        /// <summary>
        /// Goes through the component holder found in the constructor, not through the
        /// _rewards_list_win field.
        /// </summary>
        public Task ShowRewardsAsync() => _rewardsListStates.ToStateAsync("show");

        /// <summary>
        /// Traced: 0 to 4 rows give rows_x4, 5 gives rows_x5, 6 or 7 give rows_x7, and 8 or more
        /// give rows_x10.
        /// </summary>
        private void SelectLayout(int rowsCount)
        {
            if (rowsCount <= RowsX4)
            {
                List_layout_RowsX4();
                return;
            }

            if (rowsCount == RowsX5)
            {
                List_layout_RowsX5();
                return;
            }

            if (rowsCount <= RowsX7)
            {
                List_layout_RowsX7();
                return;
            }

            List_layout_RowsX10();
        }

        private ContainerNode GetListRowPlaceholder(int index)
        {
            return _iconItemPlaceholders[index];
        }

        /// <summary>
        /// Each helper sends one named event to a node's state machine; the Async variants return
        /// the task from SendEventAsync instead.
        /// </summary>
        private void Rewards_list_win_Default() => _rewards_list_win.StateMachine.SendEvent("default");

        private Task Rewards_list_win_Default_Async() => SendEventAsync(_rewards_list_win, "default");

        private void Rewards_list_win_Show() => _rewards_list_win.StateMachine.SendEvent("show");

        private Task Rewards_list_win_Show_Async() => SendEventAsync(_rewards_list_win, "show");

        private void List_layout_RowsX10() => _list_layout.StateMachine.SendEvent("rows_x10");

        private Task List_layout_RowsX10_Async() => SendEventAsync(_list_layout, "rows_x10");

        private void List_layout_RowsX7() => _list_layout.StateMachine.SendEvent("rows_x7");

        private Task List_layout_RowsX7_Async() => SendEventAsync(_list_layout, "rows_x7");

        private void List_layout_RowsX5() => _list_layout.StateMachine.SendEvent("rows_x5");

        private Task List_layout_RowsX5_Async() => SendEventAsync(_list_layout, "rows_x5");

        private void List_layout_RowsX4() => _list_layout.StateMachine.SendEvent("rows_x4");

        private Task List_layout_RowsX4_Async() => SendEventAsync(_list_layout, "rows_x4");

        /// <summary>
        /// Binds the window, its list_layout child and the ten icon_item nodes under it before the
        /// base initialization runs; the layout helpers need _list_layout to be set here.
        /// </summary>
        protected override void InitializeComponents()
        {
            _rewards_list_win = _rootNode.FindById<ControlNode>("rewards_list_win");
            _list_layout = _rewards_list_win.FindById<ControlNode>("list_layout");
            _icon_item_8 = _list_layout.FindById<ContainerNode>("icon_item_8");
            _icon_item_9 = _list_layout.FindById<ContainerNode>("icon_item_9");
            _icon_item_7 = _list_layout.FindById<ContainerNode>("icon_item_7");
            _icon_item_6 = _list_layout.FindById<ContainerNode>("icon_item_6");
            _icon_item_5 = _list_layout.FindById<ContainerNode>("icon_item_5");
            _icon_item_4 = _list_layout.FindById<ContainerNode>("icon_item_4");
            _icon_item_3 = _list_layout.FindById<ContainerNode>("icon_item_3");
            _icon_item_2 = _list_layout.FindById<ContainerNode>("icon_item_2");
            _icon_item_1 = _list_layout.FindById<ContainerNode>("icon_item_1");
            _icon_item_0 = _list_layout.FindById<ContainerNode>("icon_item_0");

            base.InitializeComponents();
        }

        /// <summary>
        /// Node fields filled by InitializeComponents; _list_layout is the node that receives the
        /// rows_x layout events.
        /// </summary>
        private ControlNode _rewards_list_win;
        private ControlNode _list_layout;
        private ContainerNode _icon_item_8;
        private ContainerNode _icon_item_9;
        private ContainerNode _icon_item_7;
        private ContainerNode _icon_item_6;
        private ContainerNode _icon_item_5;
        private ContainerNode _icon_item_4;
        private ContainerNode _icon_item_3;
        private ContainerNode _icon_item_2;
        private ContainerNode _icon_item_1;
        private ContainerNode _icon_item_0;
    }
}
