/*
 * Scene-backed view for the chest round summary step, loaded from the chest_win object.
 * InitializeComponents looks up the named nodes, after which ChestsStateBase drives the view: it
 * sets and lowers the count text, attaches the loaded chest view, shows the chest and finally
 * hides it. Showing and hiding work by sending events to the state machines of the chest_win and
 * chest_count control nodes, either without waiting or as awaitable tasks.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary.Views
{
    [SceneResource("builtin/bingo/round_summary", "chest_win.object")]
    internal class ChestStateView : RoundSummaryStateViewBase, IChestStateView, IFlyRewardPointsContainer
    {
        /// <summary>
        /// Loaded chest graphic; it stays null when no view was set, which ShowChestAsync checks.
        /// </summary>
        private IChestPartialView _chestView;
        private BitmapTextNode _chest_count_txt;
        private ControlNode _chest_win;
        private ControlNode _chest_count;
        private ContainerNode _bff_chest_ph;
        private ContainerNode _anounce_placeholder;
        private ContainerNode _start_placeholder;

        public ChestStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }

        /// <summary>
        /// Starts the chest's play state, then awaits the chest_show event on chest_win.
        /// </summary>
        public async Task ShowChestAsync()
        {
            if (_chestView != null)
            {
                _chestView.Play();
            }

            await Chest_win_ChestShow_Async();
        }

        public Task HideChestAsync()
        {
            return Chest_win_ChestHide_Async();
        }

        /// <summary>
        /// Sends the hide event without waiting, so the caller does not wait for the count to
        /// disappear.
        /// </summary>
        public void HideChestCount()
        {
            Chest_count_Hide();
        }

        /// <summary>
        /// Expects a non-null view. The view takes the frame time scale and is added under the
        /// bff_chest_ph placeholder.
        /// </summary>
        public void SetChestView(IChestPartialView view)
        {
            _chestView = view;
            _chestView.SetTimeScale(FramePulse.TimeScale);
            _bff_chest_ph.AddChild(view);
        }

        public void SetChestsCount(int count)
        {
            _chest_count_txt.SetText(count.ToString());
        }

        /// <summary>
        /// Each event has a synchronous variant that sends through the node's state machine and an
        /// async variant whose task can be awaited.
        /// </summary>
        private void Chest_win_Default()
        {
            BaseStateExtension.SendEvent(_chest_win.StateMachine, "default");
        }

        private Task Chest_win_Default_Async()
        {
            return SendEventAsync(_chest_win, "default");
        }

        private void Chest_win_ChestShow()
        {
            BaseStateExtension.SendEvent(_chest_win.StateMachine, "chest_show");
        }

        private Task Chest_win_ChestShow_Async()
        {
            return SendEventAsync(_chest_win, "chest_show");
        }

        private void Chest_win_ChestHide()
        {
            BaseStateExtension.SendEvent(_chest_win.StateMachine, "chest_hide");
        }

        private Task Chest_win_ChestHide_Async()
        {
            return SendEventAsync(_chest_win, "chest_hide");
        }

        private void Chest_count_Show()
        {
            BaseStateExtension.SendEvent(_chest_count.StateMachine, "show");
        }

        private Task Chest_count_Show_Async()
        {
            return SendEventAsync(_chest_count, "show");
        }

        private void Chest_count_Hide()
        {
            BaseStateExtension.SendEvent(_chest_count.StateMachine, "hide");
        }

        private Task Chest_count_Hide_Async()
        {
            return SendEventAsync(_chest_count, "hide");
        }

        /// <summary>
        /// Every node other than chest_win is searched inside chest_win, and the count text inside
        /// chest_count. The base call runs only after all fields are set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _chest_win = _rootNode.FindById<ControlNode>("chest_win");
            _chest_count = _chest_win.FindById<ControlNode>("chest_count");
            _bff_chest_ph = _chest_win.FindById<ContainerNode>("bff_chest_ph");
            _anounce_placeholder = _chest_win.FindById<ContainerNode>("anounce_placeholder");
            _start_placeholder = _chest_win.FindById<ContainerNode>("start_placeholder");
            _chest_count_txt = _chest_count.FindById<BitmapTextNode>("chest_count_txt");
            base.InitializeComponents();
        }
    }
}
