/*
 * Drives the balls rack of a bingo room's history: 75 numbered marks plus a toggle button, all
 * worked by sending named string events to the state machines of scene nodes. InitializeComponents
 * resolves every node by id into the fields, and each public method relies on those fields being
 * set before it runs. Show and Hide each send one event to the root node and one to the button.
 * ShowMark and Reset reach the marks through two parallel delegate arrays, where the entry at
 * index ball - 1 belongs to mark number ball. Apart from node references and those arrays the
 * class keeps no state of its own, so whether a mark is lit lives only in that mark node's state
 * machine.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HistoryRack.Balls
{
    /// <summary>
    /// The attribute pairs the view with the balls_rack object of the builtin bingo game scene. The
    /// ids looked up in InitializeComponents ("root", "btn_balls", "grid", "marks",
    /// "mc_sfxTabClickSound", "mark_1" to "mark_75") are the names this class expects that object's
    /// hierarchy to contain, so renaming a node there means changing the matching string here.
    /// </summary>
    [SceneResource("builtin/bingo/bingo_game", "balls_rack.object")]
    internal class BallsRackView : UiControl, IBallsRackView, IContentView, IDisposableOwner
    {
        /// <summary>
        /// Holds 75 hide actions in ball order, so index 0 hides mark 1 and index 74 hides mark 75.
        /// Reset walks it from start to end. Its length and order must stay in step with the
        /// Mark_N_Hide methods and with _showMarksActions.
        /// </summary>
        private readonly Action[] _hideMarksActions;
        /// <summary>
        /// The show counterpart of _hideMarksActions, with the same layout. ShowMark indexes it
        /// with ball - 1, so ball 1 runs Mark_1_Show and ball 75 runs Mark_75_Show.
        /// </summary>
        private readonly Action[] _showMarksActions;

        #region Объявления

        /// <summary>
        /// Top node of the rack, found under the inherited _rootNode. It receives the "rack_show"
        /// and "rack_hide" events, and it is also the parent under which the button, the grid and
        /// the marks container are looked up.
        /// </summary>
        private ControlNode _root;
        /// <summary>
        /// The rack's toggle button, exposed through BallsBtn. Show sends it "up_2" and Hide sends
        /// it "up_1". It is also the parent searched for the click sound node.
        /// </summary>
        private ButtonNode _btn_balls;
        /// <summary>
        /// Sprite child of _root with id "grid". It is only looked up here; no method in this class
        /// sends it events.
        /// </summary>
        private SpriteNode _grid;
        /// <summary>
        /// Container holding all 75 mark nodes. Every _mark_N field is found inside it, so it must
        /// be resolved before any of those lookups.
        /// </summary>
        private ContainerNode _marks;
        /// <summary>
        /// Sound node nested under the button rather than under _root, so its lookup depends on
        /// _btn_balls having been found first.
        /// </summary>
        private SoundNode _mc_sfxTabClickSound;
        /// <summary>
        /// One control per ball number from 1 to 75, each resolved from _marks by the id "mark_"
        /// followed by its number. Each mark is driven only by its own "show" and "hide" events.
        /// The number in a field name is the ball number, which is one more than the index of its
        /// delegates in the two action arrays.
        /// </summary>
        private ControlNode _mark_1;
        private ControlNode _mark_2;
        private ControlNode _mark_3;
        private ControlNode _mark_4;
        private ControlNode _mark_5;
        private ControlNode _mark_6;
        private ControlNode _mark_7;
        private ControlNode _mark_8;
        private ControlNode _mark_9;
        private ControlNode _mark_10;
        private ControlNode _mark_11;
        private ControlNode _mark_12;
        private ControlNode _mark_13;
        private ControlNode _mark_14;
        private ControlNode _mark_15;
        private ControlNode _mark_16;
        private ControlNode _mark_17;
        private ControlNode _mark_18;
        private ControlNode _mark_19;
        private ControlNode _mark_20;
        private ControlNode _mark_21;
        private ControlNode _mark_22;
        private ControlNode _mark_23;
        private ControlNode _mark_24;
        private ControlNode _mark_25;
        private ControlNode _mark_26;
        private ControlNode _mark_27;
        private ControlNode _mark_28;
        private ControlNode _mark_29;
        private ControlNode _mark_30;
        private ControlNode _mark_31;
        private ControlNode _mark_32;
        private ControlNode _mark_33;
        private ControlNode _mark_34;
        private ControlNode _mark_35;
        private ControlNode _mark_36;
        private ControlNode _mark_37;
        private ControlNode _mark_38;
        private ControlNode _mark_39;
        private ControlNode _mark_40;
        private ControlNode _mark_41;
        private ControlNode _mark_42;
        private ControlNode _mark_43;
        private ControlNode _mark_44;
        private ControlNode _mark_45;
        private ControlNode _mark_46;
        private ControlNode _mark_47;
        private ControlNode _mark_48;
        private ControlNode _mark_49;
        private ControlNode _mark_50;
        private ControlNode _mark_51;
        private ControlNode _mark_52;
        private ControlNode _mark_53;
        private ControlNode _mark_54;
        private ControlNode _mark_55;
        private ControlNode _mark_56;
        private ControlNode _mark_57;
        private ControlNode _mark_58;
        private ControlNode _mark_59;
        private ControlNode _mark_60;
        private ControlNode _mark_61;
        private ControlNode _mark_62;
        private ControlNode _mark_63;
        private ControlNode _mark_64;
        private ControlNode _mark_65;
        private ControlNode _mark_66;
        private ControlNode _mark_67;
        private ControlNode _mark_68;
        private ControlNode _mark_69;
        private ControlNode _mark_70;
        private ControlNode _mark_71;
        private ControlNode _mark_72;
        private ControlNode _mark_73;
        private ControlNode _mark_74;
        /// <summary>
        /// Last mark field. Mark 75 is the highest ball the arrays can reach, so a ball number
        /// above 75 has no node here.
        /// </summary>
        private ControlNode _mark_75;
        #endregion

        /// <summary>
        /// Builds only the two delegate arrays; node fields stay unset until InitializeComponents
        /// runs. The arrays hold delegates bound to this instance, and each one reads its _mark_N
        /// field at the moment it is invoked. That is why the arrays can be built here, before the
        /// fields are filled, and still act on the right nodes later.
        /// </summary>
        public BallsRackView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            // The order of entries is the contract. Position i must hold Mark_(i+1)_Hide, so
            // position 4 holds Mark_5_Hide. Moving or dropping an entry would make Reset skip a
            // mark or hide a mark twice, with no compile-time error.
            _hideMarksActions = new Action[]{Mark_1_Hide, Mark_2_Hide, Mark_3_Hide, Mark_4_Hide, Mark_5_Hide, Mark_6_Hide, Mark_7_Hide, Mark_8_Hide, Mark_9_Hide, Mark_10_Hide, Mark_11_Hide, Mark_12_Hide, Mark_13_Hide, Mark_14_Hide, Mark_15_Hide, Mark_16_Hide, Mark_17_Hide, Mark_18_Hide, Mark_19_Hide, Mark_20_Hide, Mark_21_Hide, Mark_22_Hide, Mark_23_Hide, Mark_24_Hide, Mark_25_Hide, Mark_26_Hide, Mark_27_Hide, Mark_28_Hide, Mark_29_Hide, Mark_30_Hide, Mark_31_Hide, Mark_32_Hide, Mark_33_Hide, Mark_34_Hide, Mark_35_Hide, Mark_36_Hide, Mark_37_Hide, Mark_38_Hide, Mark_39_Hide, Mark_40_Hide, Mark_41_Hide, Mark_42_Hide, Mark_43_Hide, Mark_44_Hide, Mark_45_Hide, Mark_46_Hide, Mark_47_Hide, Mark_48_Hide, Mark_49_Hide, Mark_50_Hide, Mark_51_Hide, Mark_52_Hide, Mark_53_Hide, Mark_54_Hide, Mark_55_Hide, Mark_56_Hide, Mark_57_Hide, Mark_58_Hide, Mark_59_Hide, Mark_60_Hide, Mark_61_Hide, Mark_62_Hide, Mark_63_Hide, Mark_64_Hide, Mark_65_Hide, Mark_66_Hide, Mark_67_Hide, Mark_68_Hide, Mark_69_Hide, Mark_70_Hide, Mark_71_Hide, Mark_72_Hide, Mark_73_Hide, Mark_74_Hide, Mark_75_Hide};
            // Listed in the same order as the hide array, so that ShowMark(n) and the nth step of
            // Reset touch the same node. For example, position 11 holds Mark_12_Show and position
            // 11 of the hide array holds Mark_12_Hide.
            _showMarksActions = new Action[]{Mark_1_Show, Mark_2_Show, Mark_3_Show, Mark_4_Show, Mark_5_Show, Mark_6_Show, Mark_7_Show, Mark_8_Show, Mark_9_Show, Mark_10_Show, Mark_11_Show, Mark_12_Show, Mark_13_Show, Mark_14_Show, Mark_15_Show, Mark_16_Show, Mark_17_Show, Mark_18_Show, Mark_19_Show, Mark_20_Show, Mark_21_Show, Mark_22_Show, Mark_23_Show, Mark_24_Show, Mark_25_Show, Mark_26_Show, Mark_27_Show, Mark_28_Show, Mark_29_Show, Mark_30_Show, Mark_31_Show, Mark_32_Show, Mark_33_Show, Mark_34_Show, Mark_35_Show, Mark_36_Show, Mark_37_Show, Mark_38_Show, Mark_39_Show, Mark_40_Show, Mark_41_Show, Mark_42_Show, Mark_43_Show, Mark_44_Show, Mark_45_Show, Mark_46_Show, Mark_47_Show, Mark_48_Show, Mark_49_Show, Mark_50_Show, Mark_51_Show, Mark_52_Show, Mark_53_Show, Mark_54_Show, Mark_55_Show, Mark_56_Show, Mark_57_Show, Mark_58_Show, Mark_59_Show, Mark_60_Show, Mark_61_Show, Mark_62_Show, Mark_63_Show, Mark_64_Show, Mark_65_Show, Mark_66_Show, Mark_67_Show, Mark_68_Show, Mark_69_Show, Mark_70_Show, Mark_71_Show, Mark_72_Show, Mark_73_Show, Mark_74_Show, Mark_75_Show};
        }

        #region UI

        /// <summary>
        /// Hands out the button node itself rather than a wrapper, so callers can subscribe to it
        /// or change it directly. It returns whatever InitializeComponents stored in _btn_balls,
        /// which is null until that method has run.
        /// </summary>
        public ButtonNode BallsBtn {
            get {
                return _btn_balls;
            }
        }

        /// <summary>
        /// Opens the rack. It first sends "rack_show" to the root, then "up_2" to the button. It
        /// does not change any marks, so marks shown earlier stay in whatever state their nodes
        /// hold.
        /// </summary>
        public void Show() {
            // The root event goes first and the button event second; both are sent synchronously,
            // one after the other, through each node's StateMachine.
            Root_RackShow();
            Btn_balls_Up2();
        }

        /// <summary>
        /// Mirror of Show: sends "rack_hide" to the root, then "up_1" to the button. Like Show, it
        /// leaves the marks alone; clearing them is Reset's job.
        /// </summary>
        public void Hide() {
            Root_RackHide();
            Btn_balls_Up1();
        }

        /// <summary>
        /// Clears the whole board by sending "hide" to all 75 marks, from mark 1 up to mark 75. It
        /// touches neither the root nor the button, so the rack stays open or closed as it was.
        /// </summary>
        public void Reset() {
            // Each call is a synchronous SendEvent on one mark. A mark that is already hidden
            // still receives the event, and how it responds is up to that node's state machine.
            foreach (Action action in _hideMarksActions) { action(); }
        }

        /// <summary>
        /// Lights the mark for one drawn ball. The number is 1-based and maps straight onto an
        /// array index. For example, ShowMark(37) runs _showMarksActions[36], which is
        /// Mark_37_Show, which sends "show" to _mark_37. Calling it twice for the same ball just
        /// sends "show" twice.
        /// </summary>
        public void ShowMark(int ball) {
            // There is no range check: the ball must be between 1 and 75. Ball 0 gives index -1
            // and ball 76 gives index 75, and either one throws IndexOutOfRangeException from the
            // array access before any event is sent.
            _showMarksActions[ball - 1]();
        }

        /// <summary>
        /// Sends "rack_show" to the root's state machine and returns once SendEvent returns. Show
        /// calls it first.
        /// </summary>
        private void Root_RackShow() {
            _root.StateMachine.SendEvent("rack_show");
        }

        /// <summary>
        /// Sends the same "rack_show" event through SendEventAsync inherited from UiControl,
        /// passing the node rather than its state machine, and returns that call's Task to the
        /// caller.
        /// </summary>
        private Task Root_RackShow_Async() {
            return SendEventAsync(_root, "rack_show");
        }

        /// <summary>
        /// Sends "rack_hide" to the root. Hide calls it before changing the button.
        /// </summary>
        private void Root_RackHide() {
            _root.StateMachine.SendEvent("rack_hide");
        }

        /// <summary>
        /// Task-returning form of Root_RackHide, going through the inherited SendEventAsync with
        /// the root node and "rack_hide".
        /// </summary>
        private Task Root_RackHide_Async() {
            return SendEventAsync(_root, "rack_hide");
        }

        /// <summary>
        /// Sends "up_2" to the button's state machine; Show calls it right after opening the rack.
        /// </summary>
        private void Btn_balls_Up2() {
            _btn_balls.StateMachine.SendEvent("up_2");
        }

        private Task Btn_balls_Up2_Async() {
            return SendEventAsync(_btn_balls, "up_2");
        }

        /// <summary>
        /// Sends "up_1" to the button; Hide calls it right after closing the rack, so the button
        /// follows the rack's open or closed state.
        /// </summary>
        private void Btn_balls_Up1() {
            _btn_balls.StateMachine.SendEvent("up_1");
        }

        private Task Btn_balls_Up1_Async() {
            return SendEventAsync(_btn_balls, "up_1");
        }

        /// <summary>
        /// Sends "dis" to the button's state machine. Neither Show nor Hide sends this event.
        /// </summary>
        private void Btn_balls_Dis() {
            _btn_balls.StateMachine.SendEvent("dis");
        }

        private Task Btn_balls_Dis_Async() {
            return SendEventAsync(_btn_balls, "dis");
        }

        /// <summary>
        /// Every Mark_N_Hide method follows this shape: one synchronous "hide" event to the
        /// matching _mark_N. Mark_1_Hide sits at index 0 of _hideMarksActions.
        /// </summary>
        private void Mark_1_Hide() {
            _mark_1.StateMachine.SendEvent("hide");
        }

        /// <summary>
        /// Every Mark_N_*_Async method sends the same event as its synchronous twin, but through
        /// the inherited SendEventAsync, and returns that Task.
        /// </summary>
        private Task Mark_1_Hide_Async() {
            return SendEventAsync(_mark_1, "hide");
        }

        /// <summary>
        /// Every Mark_N_Show method sends "show" to its own mark. Mark_1_Show is index 0 of
        /// _showMarksActions, so ShowMark(1) ends here.
        /// </summary>
        private void Mark_1_Show() {
            _mark_1.StateMachine.SendEvent("show");
        }

        private Task Mark_1_Show_Async() {
            return SendEventAsync(_mark_1, "show");
        }

        /// <summary>
        /// Index 1 of the hide array; Reset reaches it second, right after Mark_1_Hide.
        /// </summary>
        private void Mark_2_Hide() {
            _mark_2.StateMachine.SendEvent("hide");
        }

        private Task Mark_2_Hide_Async() {
            return SendEventAsync(_mark_2, "hide");
        }

        private void Mark_2_Show() {
            _mark_2.StateMachine.SendEvent("show");
        }

        private Task Mark_2_Show_Async() {
            return SendEventAsync(_mark_2, "show");
        }

        private void Mark_3_Hide() {
            _mark_3.StateMachine.SendEvent("hide");
        }

        private Task Mark_3_Hide_Async() {
            return SendEventAsync(_mark_3, "hide");
        }

        private void Mark_3_Show() {
            _mark_3.StateMachine.SendEvent("show");
        }

        private Task Mark_3_Show_Async() {
            return SendEventAsync(_mark_3, "show");
        }

        private void Mark_4_Hide() {
            _mark_4.StateMachine.SendEvent("hide");
        }

        private Task Mark_4_Hide_Async() {
            return SendEventAsync(_mark_4, "hide");
        }

        private void Mark_4_Show() {
            _mark_4.StateMachine.SendEvent("show");
        }

        private Task Mark_4_Show_Async() {
            return SendEventAsync(_mark_4, "show");
        }

        private void Mark_5_Hide() {
            _mark_5.StateMachine.SendEvent("hide");
        }

        private Task Mark_5_Hide_Async() {
            return SendEventAsync(_mark_5, "hide");
        }

        private void Mark_5_Show() {
            _mark_5.StateMachine.SendEvent("show");
        }

        private Task Mark_5_Show_Async() {
            return SendEventAsync(_mark_5, "show");
        }

        private void Mark_6_Hide() {
            _mark_6.StateMachine.SendEvent("hide");
        }

        private Task Mark_6_Hide_Async() {
            return SendEventAsync(_mark_6, "hide");
        }

        private void Mark_6_Show() {
            _mark_6.StateMachine.SendEvent("show");
        }

        private Task Mark_6_Show_Async() {
            return SendEventAsync(_mark_6, "show");
        }

        private void Mark_7_Hide() {
            _mark_7.StateMachine.SendEvent("hide");
        }

        private Task Mark_7_Hide_Async() {
            return SendEventAsync(_mark_7, "hide");
        }

        private void Mark_7_Show() {
            _mark_7.StateMachine.SendEvent("show");
        }

        private Task Mark_7_Show_Async() {
            return SendEventAsync(_mark_7, "show");
        }

        private void Mark_8_Hide() {
            _mark_8.StateMachine.SendEvent("hide");
        }

        private Task Mark_8_Hide_Async() {
            return SendEventAsync(_mark_8, "hide");
        }

        private void Mark_8_Show() {
            _mark_8.StateMachine.SendEvent("show");
        }

        private Task Mark_8_Show_Async() {
            return SendEventAsync(_mark_8, "show");
        }

        private void Mark_9_Hide() {
            _mark_9.StateMachine.SendEvent("hide");
        }

        private Task Mark_9_Hide_Async() {
            return SendEventAsync(_mark_9, "hide");
        }

        private void Mark_9_Show() {
            _mark_9.StateMachine.SendEvent("show");
        }

        private Task Mark_9_Show_Async() {
            return SendEventAsync(_mark_9, "show");
        }

        private void Mark_10_Hide() {
            _mark_10.StateMachine.SendEvent("hide");
        }

        private Task Mark_10_Hide_Async() {
            return SendEventAsync(_mark_10, "hide");
        }

        private void Mark_10_Show() {
            _mark_10.StateMachine.SendEvent("show");
        }

        private Task Mark_10_Show_Async() {
            return SendEventAsync(_mark_10, "show");
        }

        private void Mark_11_Hide() {
            _mark_11.StateMachine.SendEvent("hide");
        }

        private Task Mark_11_Hide_Async() {
            return SendEventAsync(_mark_11, "hide");
        }

        private void Mark_11_Show() {
            _mark_11.StateMachine.SendEvent("show");
        }

        private Task Mark_11_Show_Async() {
            return SendEventAsync(_mark_11, "show");
        }

        private void Mark_12_Hide() {
            _mark_12.StateMachine.SendEvent("hide");
        }

        private Task Mark_12_Hide_Async() {
            return SendEventAsync(_mark_12, "hide");
        }

        private void Mark_12_Show() {
            _mark_12.StateMachine.SendEvent("show");
        }

        private Task Mark_12_Show_Async() {
            return SendEventAsync(_mark_12, "show");
        }

        private void Mark_13_Hide() {
            _mark_13.StateMachine.SendEvent("hide");
        }

        private Task Mark_13_Hide_Async() {
            return SendEventAsync(_mark_13, "hide");
        }

        private void Mark_13_Show() {
            _mark_13.StateMachine.SendEvent("show");
        }

        private Task Mark_13_Show_Async() {
            return SendEventAsync(_mark_13, "show");
        }

        private void Mark_14_Hide() {
            _mark_14.StateMachine.SendEvent("hide");
        }

        private Task Mark_14_Hide_Async() {
            return SendEventAsync(_mark_14, "hide");
        }

        private void Mark_14_Show() {
            _mark_14.StateMachine.SendEvent("show");
        }

        private Task Mark_14_Show_Async() {
            return SendEventAsync(_mark_14, "show");
        }

        private void Mark_15_Hide() {
            _mark_15.StateMachine.SendEvent("hide");
        }

        private Task Mark_15_Hide_Async() {
            return SendEventAsync(_mark_15, "hide");
        }

        private void Mark_15_Show() {
            _mark_15.StateMachine.SendEvent("show");
        }

        private Task Mark_15_Show_Async() {
            return SendEventAsync(_mark_15, "show");
        }

        private void Mark_16_Hide() {
            _mark_16.StateMachine.SendEvent("hide");
        }

        private Task Mark_16_Hide_Async() {
            return SendEventAsync(_mark_16, "hide");
        }

        private void Mark_16_Show() {
            _mark_16.StateMachine.SendEvent("show");
        }

        private Task Mark_16_Show_Async() {
            return SendEventAsync(_mark_16, "show");
        }

        private void Mark_17_Hide() {
            _mark_17.StateMachine.SendEvent("hide");
        }

        private Task Mark_17_Hide_Async() {
            return SendEventAsync(_mark_17, "hide");
        }

        private void Mark_17_Show() {
            _mark_17.StateMachine.SendEvent("show");
        }

        private Task Mark_17_Show_Async() {
            return SendEventAsync(_mark_17, "show");
        }

        private void Mark_18_Hide() {
            _mark_18.StateMachine.SendEvent("hide");
        }

        private Task Mark_18_Hide_Async() {
            return SendEventAsync(_mark_18, "hide");
        }

        private void Mark_18_Show() {
            _mark_18.StateMachine.SendEvent("show");
        }

        private Task Mark_18_Show_Async() {
            return SendEventAsync(_mark_18, "show");
        }

        private void Mark_19_Hide() {
            _mark_19.StateMachine.SendEvent("hide");
        }

        private Task Mark_19_Hide_Async() {
            return SendEventAsync(_mark_19, "hide");
        }

        private void Mark_19_Show() {
            _mark_19.StateMachine.SendEvent("show");
        }

        private Task Mark_19_Show_Async() {
            return SendEventAsync(_mark_19, "show");
        }

        /// <summary>
        /// Index 19 of _hideMarksActions, since the index is always the mark number minus one (20 -
        /// 1 = 19).
        /// </summary>
        private void Mark_20_Hide() {
            _mark_20.StateMachine.SendEvent("hide");
        }

        private Task Mark_20_Hide_Async() {
            return SendEventAsync(_mark_20, "hide");
        }

        private void Mark_20_Show() {
            _mark_20.StateMachine.SendEvent("show");
        }

        private Task Mark_20_Show_Async() {
            return SendEventAsync(_mark_20, "show");
        }

        private void Mark_21_Hide() {
            _mark_21.StateMachine.SendEvent("hide");
        }

        private Task Mark_21_Hide_Async() {
            return SendEventAsync(_mark_21, "hide");
        }

        private void Mark_21_Show() {
            _mark_21.StateMachine.SendEvent("show");
        }

        private Task Mark_21_Show_Async() {
            return SendEventAsync(_mark_21, "show");
        }

        private void Mark_22_Hide() {
            _mark_22.StateMachine.SendEvent("hide");
        }

        private Task Mark_22_Hide_Async() {
            return SendEventAsync(_mark_22, "hide");
        }

        private void Mark_22_Show() {
            _mark_22.StateMachine.SendEvent("show");
        }

        private Task Mark_22_Show_Async() {
            return SendEventAsync(_mark_22, "show");
        }

        private void Mark_23_Hide() {
            _mark_23.StateMachine.SendEvent("hide");
        }

        private Task Mark_23_Hide_Async() {
            return SendEventAsync(_mark_23, "hide");
        }

        private void Mark_23_Show() {
            _mark_23.StateMachine.SendEvent("show");
        }

        private Task Mark_23_Show_Async() {
            return SendEventAsync(_mark_23, "show");
        }

        private void Mark_24_Hide() {
            _mark_24.StateMachine.SendEvent("hide");
        }

        private Task Mark_24_Hide_Async() {
            return SendEventAsync(_mark_24, "hide");
        }

        private void Mark_24_Show() {
            _mark_24.StateMachine.SendEvent("show");
        }

        private Task Mark_24_Show_Async() {
            return SendEventAsync(_mark_24, "show");
        }

        private void Mark_25_Hide() {
            _mark_25.StateMachine.SendEvent("hide");
        }

        private Task Mark_25_Hide_Async() {
            return SendEventAsync(_mark_25, "hide");
        }

        private void Mark_25_Show() {
            _mark_25.StateMachine.SendEvent("show");
        }

        private Task Mark_25_Show_Async() {
            return SendEventAsync(_mark_25, "show");
        }

        private void Mark_26_Hide() {
            _mark_26.StateMachine.SendEvent("hide");
        }

        private Task Mark_26_Hide_Async() {
            return SendEventAsync(_mark_26, "hide");
        }

        private void Mark_26_Show() {
            _mark_26.StateMachine.SendEvent("show");
        }

        private Task Mark_26_Show_Async() {
            return SendEventAsync(_mark_26, "show");
        }

        private void Mark_27_Hide() {
            _mark_27.StateMachine.SendEvent("hide");
        }

        private Task Mark_27_Hide_Async() {
            return SendEventAsync(_mark_27, "hide");
        }

        private void Mark_27_Show() {
            _mark_27.StateMachine.SendEvent("show");
        }

        private Task Mark_27_Show_Async() {
            return SendEventAsync(_mark_27, "show");
        }

        private void Mark_28_Hide() {
            _mark_28.StateMachine.SendEvent("hide");
        }

        private Task Mark_28_Hide_Async() {
            return SendEventAsync(_mark_28, "hide");
        }

        private void Mark_28_Show() {
            _mark_28.StateMachine.SendEvent("show");
        }

        private Task Mark_28_Show_Async() {
            return SendEventAsync(_mark_28, "show");
        }

        private void Mark_29_Hide() {
            _mark_29.StateMachine.SendEvent("hide");
        }

        private Task Mark_29_Hide_Async() {
            return SendEventAsync(_mark_29, "hide");
        }

        private void Mark_29_Show() {
            _mark_29.StateMachine.SendEvent("show");
        }

        private Task Mark_29_Show_Async() {
            return SendEventAsync(_mark_29, "show");
        }

        private void Mark_30_Hide() {
            _mark_30.StateMachine.SendEvent("hide");
        }

        private Task Mark_30_Hide_Async() {
            return SendEventAsync(_mark_30, "hide");
        }

        private void Mark_30_Show() {
            _mark_30.StateMachine.SendEvent("show");
        }

        private Task Mark_30_Show_Async() {
            return SendEventAsync(_mark_30, "show");
        }

        private void Mark_31_Hide() {
            _mark_31.StateMachine.SendEvent("hide");
        }

        private Task Mark_31_Hide_Async() {
            return SendEventAsync(_mark_31, "hide");
        }

        private void Mark_31_Show() {
            _mark_31.StateMachine.SendEvent("show");
        }

        private Task Mark_31_Show_Async() {
            return SendEventAsync(_mark_31, "show");
        }

        private void Mark_32_Hide() {
            _mark_32.StateMachine.SendEvent("hide");
        }

        private Task Mark_32_Hide_Async() {
            return SendEventAsync(_mark_32, "hide");
        }

        private void Mark_32_Show() {
            _mark_32.StateMachine.SendEvent("show");
        }

        private Task Mark_32_Show_Async() {
            return SendEventAsync(_mark_32, "show");
        }

        private void Mark_33_Hide() {
            _mark_33.StateMachine.SendEvent("hide");
        }

        private Task Mark_33_Hide_Async() {
            return SendEventAsync(_mark_33, "hide");
        }

        private void Mark_33_Show() {
            _mark_33.StateMachine.SendEvent("show");
        }

        private Task Mark_33_Show_Async() {
            return SendEventAsync(_mark_33, "show");
        }

        private void Mark_34_Hide() {
            _mark_34.StateMachine.SendEvent("hide");
        }

        private Task Mark_34_Hide_Async() {
            return SendEventAsync(_mark_34, "hide");
        }

        private void Mark_34_Show() {
            _mark_34.StateMachine.SendEvent("show");
        }

        private Task Mark_34_Show_Async() {
            return SendEventAsync(_mark_34, "show");
        }

        private void Mark_35_Hide() {
            _mark_35.StateMachine.SendEvent("hide");
        }

        private Task Mark_35_Hide_Async() {
            return SendEventAsync(_mark_35, "hide");
        }

        private void Mark_35_Show() {
            _mark_35.StateMachine.SendEvent("show");
        }

        private Task Mark_35_Show_Async() {
            return SendEventAsync(_mark_35, "show");
        }

        private void Mark_36_Hide() {
            _mark_36.StateMachine.SendEvent("hide");
        }

        private Task Mark_36_Hide_Async() {
            return SendEventAsync(_mark_36, "hide");
        }

        private void Mark_36_Show() {
            _mark_36.StateMachine.SendEvent("show");
        }

        private Task Mark_36_Show_Async() {
            return SendEventAsync(_mark_36, "show");
        }

        private void Mark_37_Hide() {
            _mark_37.StateMachine.SendEvent("hide");
        }

        private Task Mark_37_Hide_Async() {
            return SendEventAsync(_mark_37, "hide");
        }

        /// <summary>
        /// Reached by ShowMark(37) through index 36 of _showMarksActions.
        /// </summary>
        private void Mark_37_Show() {
            _mark_37.StateMachine.SendEvent("show");
        }

        private Task Mark_37_Show_Async() {
            return SendEventAsync(_mark_37, "show");
        }

        private void Mark_38_Hide() {
            _mark_38.StateMachine.SendEvent("hide");
        }

        private Task Mark_38_Hide_Async() {
            return SendEventAsync(_mark_38, "hide");
        }

        private void Mark_38_Show() {
            _mark_38.StateMachine.SendEvent("show");
        }

        private Task Mark_38_Show_Async() {
            return SendEventAsync(_mark_38, "show");
        }

        private void Mark_39_Hide() {
            _mark_39.StateMachine.SendEvent("hide");
        }

        private Task Mark_39_Hide_Async() {
            return SendEventAsync(_mark_39, "hide");
        }

        private void Mark_39_Show() {
            _mark_39.StateMachine.SendEvent("show");
        }

        private Task Mark_39_Show_Async() {
            return SendEventAsync(_mark_39, "show");
        }

        private void Mark_40_Hide() {
            _mark_40.StateMachine.SendEvent("hide");
        }

        private Task Mark_40_Hide_Async() {
            return SendEventAsync(_mark_40, "hide");
        }

        private void Mark_40_Show() {
            _mark_40.StateMachine.SendEvent("show");
        }

        private Task Mark_40_Show_Async() {
            return SendEventAsync(_mark_40, "show");
        }

        private void Mark_41_Hide() {
            _mark_41.StateMachine.SendEvent("hide");
        }

        private Task Mark_41_Hide_Async() {
            return SendEventAsync(_mark_41, "hide");
        }

        private void Mark_41_Show() {
            _mark_41.StateMachine.SendEvent("show");
        }

        private Task Mark_41_Show_Async() {
            return SendEventAsync(_mark_41, "show");
        }

        private void Mark_42_Hide() {
            _mark_42.StateMachine.SendEvent("hide");
        }

        private Task Mark_42_Hide_Async() {
            return SendEventAsync(_mark_42, "hide");
        }

        private void Mark_42_Show() {
            _mark_42.StateMachine.SendEvent("show");
        }

        private Task Mark_42_Show_Async() {
            return SendEventAsync(_mark_42, "show");
        }

        private void Mark_43_Hide() {
            _mark_43.StateMachine.SendEvent("hide");
        }

        private Task Mark_43_Hide_Async() {
            return SendEventAsync(_mark_43, "hide");
        }

        private void Mark_43_Show() {
            _mark_43.StateMachine.SendEvent("show");
        }

        private Task Mark_43_Show_Async() {
            return SendEventAsync(_mark_43, "show");
        }

        private void Mark_44_Hide() {
            _mark_44.StateMachine.SendEvent("hide");
        }

        private Task Mark_44_Hide_Async() {
            return SendEventAsync(_mark_44, "hide");
        }

        private void Mark_44_Show() {
            _mark_44.StateMachine.SendEvent("show");
        }

        private Task Mark_44_Show_Async() {
            return SendEventAsync(_mark_44, "show");
        }

        private void Mark_45_Hide() {
            _mark_45.StateMachine.SendEvent("hide");
        }

        private Task Mark_45_Hide_Async() {
            return SendEventAsync(_mark_45, "hide");
        }

        private void Mark_45_Show() {
            _mark_45.StateMachine.SendEvent("show");
        }

        private Task Mark_45_Show_Async() {
            return SendEventAsync(_mark_45, "show");
        }

        private void Mark_46_Hide() {
            _mark_46.StateMachine.SendEvent("hide");
        }

        private Task Mark_46_Hide_Async() {
            return SendEventAsync(_mark_46, "hide");
        }

        private void Mark_46_Show() {
            _mark_46.StateMachine.SendEvent("show");
        }

        private Task Mark_46_Show_Async() {
            return SendEventAsync(_mark_46, "show");
        }

        private void Mark_47_Hide() {
            _mark_47.StateMachine.SendEvent("hide");
        }

        private Task Mark_47_Hide_Async() {
            return SendEventAsync(_mark_47, "hide");
        }

        private void Mark_47_Show() {
            _mark_47.StateMachine.SendEvent("show");
        }

        private Task Mark_47_Show_Async() {
            return SendEventAsync(_mark_47, "show");
        }

        private void Mark_48_Hide() {
            _mark_48.StateMachine.SendEvent("hide");
        }

        private Task Mark_48_Hide_Async() {
            return SendEventAsync(_mark_48, "hide");
        }

        private void Mark_48_Show() {
            _mark_48.StateMachine.SendEvent("show");
        }

        private Task Mark_48_Show_Async() {
            return SendEventAsync(_mark_48, "show");
        }

        private void Mark_49_Hide() {
            _mark_49.StateMachine.SendEvent("hide");
        }

        private Task Mark_49_Hide_Async() {
            return SendEventAsync(_mark_49, "hide");
        }

        private void Mark_49_Show() {
            _mark_49.StateMachine.SendEvent("show");
        }

        private Task Mark_49_Show_Async() {
            return SendEventAsync(_mark_49, "show");
        }

        private void Mark_50_Hide() {
            _mark_50.StateMachine.SendEvent("hide");
        }

        private Task Mark_50_Hide_Async() {
            return SendEventAsync(_mark_50, "hide");
        }

        /// <summary>
        /// Reached by ShowMark(50) through index 49. If an entry in the array were out of order, a
        /// different mark would light up for ball 50 without any error.
        /// </summary>
        private void Mark_50_Show() {
            _mark_50.StateMachine.SendEvent("show");
        }

        private Task Mark_50_Show_Async() {
            return SendEventAsync(_mark_50, "show");
        }

        private void Mark_51_Hide() {
            _mark_51.StateMachine.SendEvent("hide");
        }

        private Task Mark_51_Hide_Async() {
            return SendEventAsync(_mark_51, "hide");
        }

        private void Mark_51_Show() {
            _mark_51.StateMachine.SendEvent("show");
        }

        private Task Mark_51_Show_Async() {
            return SendEventAsync(_mark_51, "show");
        }

        private void Mark_52_Hide() {
            _mark_52.StateMachine.SendEvent("hide");
        }

        private Task Mark_52_Hide_Async() {
            return SendEventAsync(_mark_52, "hide");
        }

        private void Mark_52_Show() {
            _mark_52.StateMachine.SendEvent("show");
        }

        private Task Mark_52_Show_Async() {
            return SendEventAsync(_mark_52, "show");
        }

        private void Mark_53_Hide() {
            _mark_53.StateMachine.SendEvent("hide");
        }

        private Task Mark_53_Hide_Async() {
            return SendEventAsync(_mark_53, "hide");
        }

        private void Mark_53_Show() {
            _mark_53.StateMachine.SendEvent("show");
        }

        private Task Mark_53_Show_Async() {
            return SendEventAsync(_mark_53, "show");
        }

        private void Mark_54_Hide() {
            _mark_54.StateMachine.SendEvent("hide");
        }

        private Task Mark_54_Hide_Async() {
            return SendEventAsync(_mark_54, "hide");
        }

        private void Mark_54_Show() {
            _mark_54.StateMachine.SendEvent("show");
        }

        private Task Mark_54_Show_Async() {
            return SendEventAsync(_mark_54, "show");
        }

        private void Mark_55_Hide() {
            _mark_55.StateMachine.SendEvent("hide");
        }

        private Task Mark_55_Hide_Async() {
            return SendEventAsync(_mark_55, "hide");
        }

        private void Mark_55_Show() {
            _mark_55.StateMachine.SendEvent("show");
        }

        private Task Mark_55_Show_Async() {
            return SendEventAsync(_mark_55, "show");
        }

        private void Mark_56_Hide() {
            _mark_56.StateMachine.SendEvent("hide");
        }

        private Task Mark_56_Hide_Async() {
            return SendEventAsync(_mark_56, "hide");
        }

        private void Mark_56_Show() {
            _mark_56.StateMachine.SendEvent("show");
        }

        private Task Mark_56_Show_Async() {
            return SendEventAsync(_mark_56, "show");
        }

        private void Mark_57_Hide() {
            _mark_57.StateMachine.SendEvent("hide");
        }

        private Task Mark_57_Hide_Async() {
            return SendEventAsync(_mark_57, "hide");
        }

        private void Mark_57_Show() {
            _mark_57.StateMachine.SendEvent("show");
        }

        private Task Mark_57_Show_Async() {
            return SendEventAsync(_mark_57, "show");
        }

        private void Mark_58_Hide() {
            _mark_58.StateMachine.SendEvent("hide");
        }

        private Task Mark_58_Hide_Async() {
            return SendEventAsync(_mark_58, "hide");
        }

        private void Mark_58_Show() {
            _mark_58.StateMachine.SendEvent("show");
        }

        private Task Mark_58_Show_Async() {
            return SendEventAsync(_mark_58, "show");
        }

        private void Mark_59_Hide() {
            _mark_59.StateMachine.SendEvent("hide");
        }

        private Task Mark_59_Hide_Async() {
            return SendEventAsync(_mark_59, "hide");
        }

        private void Mark_59_Show() {
            _mark_59.StateMachine.SendEvent("show");
        }

        private Task Mark_59_Show_Async() {
            return SendEventAsync(_mark_59, "show");
        }

        private void Mark_60_Hide() {
            _mark_60.StateMachine.SendEvent("hide");
        }

        private Task Mark_60_Hide_Async() {
            return SendEventAsync(_mark_60, "hide");
        }

        private void Mark_60_Show() {
            _mark_60.StateMachine.SendEvent("show");
        }

        private Task Mark_60_Show_Async() {
            return SendEventAsync(_mark_60, "show");
        }

        private void Mark_61_Hide() {
            _mark_61.StateMachine.SendEvent("hide");
        }

        private Task Mark_61_Hide_Async() {
            return SendEventAsync(_mark_61, "hide");
        }

        private void Mark_61_Show() {
            _mark_61.StateMachine.SendEvent("show");
        }

        private Task Mark_61_Show_Async() {
            return SendEventAsync(_mark_61, "show");
        }

        private void Mark_62_Hide() {
            _mark_62.StateMachine.SendEvent("hide");
        }

        private Task Mark_62_Hide_Async() {
            return SendEventAsync(_mark_62, "hide");
        }

        private void Mark_62_Show() {
            _mark_62.StateMachine.SendEvent("show");
        }

        private Task Mark_62_Show_Async() {
            return SendEventAsync(_mark_62, "show");
        }

        private void Mark_63_Hide() {
            _mark_63.StateMachine.SendEvent("hide");
        }

        private Task Mark_63_Hide_Async() {
            return SendEventAsync(_mark_63, "hide");
        }

        private void Mark_63_Show() {
            _mark_63.StateMachine.SendEvent("show");
        }

        private Task Mark_63_Show_Async() {
            return SendEventAsync(_mark_63, "show");
        }

        private void Mark_64_Hide() {
            _mark_64.StateMachine.SendEvent("hide");
        }

        private Task Mark_64_Hide_Async() {
            return SendEventAsync(_mark_64, "hide");
        }

        private void Mark_64_Show() {
            _mark_64.StateMachine.SendEvent("show");
        }

        private Task Mark_64_Show_Async() {
            return SendEventAsync(_mark_64, "show");
        }

        /// <summary>
        /// Index 64 of the hide array (65 - 1).
        /// </summary>
        private void Mark_65_Hide() {
            _mark_65.StateMachine.SendEvent("hide");
        }

        private Task Mark_65_Hide_Async() {
            return SendEventAsync(_mark_65, "hide");
        }

        private void Mark_65_Show() {
            _mark_65.StateMachine.SendEvent("show");
        }

        private Task Mark_65_Show_Async() {
            return SendEventAsync(_mark_65, "show");
        }

        private void Mark_66_Hide() {
            _mark_66.StateMachine.SendEvent("hide");
        }

        private Task Mark_66_Hide_Async() {
            return SendEventAsync(_mark_66, "hide");
        }

        private void Mark_66_Show() {
            _mark_66.StateMachine.SendEvent("show");
        }

        private Task Mark_66_Show_Async() {
            return SendEventAsync(_mark_66, "show");
        }

        private void Mark_67_Hide() {
            _mark_67.StateMachine.SendEvent("hide");
        }

        private Task Mark_67_Hide_Async() {
            return SendEventAsync(_mark_67, "hide");
        }

        private void Mark_67_Show() {
            _mark_67.StateMachine.SendEvent("show");
        }

        private Task Mark_67_Show_Async() {
            return SendEventAsync(_mark_67, "show");
        }

        private void Mark_68_Hide() {
            _mark_68.StateMachine.SendEvent("hide");
        }

        private Task Mark_68_Hide_Async() {
            return SendEventAsync(_mark_68, "hide");
        }

        private void Mark_68_Show() {
            _mark_68.StateMachine.SendEvent("show");
        }

        private Task Mark_68_Show_Async() {
            return SendEventAsync(_mark_68, "show");
        }

        private void Mark_69_Hide() {
            _mark_69.StateMachine.SendEvent("hide");
        }

        private Task Mark_69_Hide_Async() {
            return SendEventAsync(_mark_69, "hide");
        }

        private void Mark_69_Show() {
            _mark_69.StateMachine.SendEvent("show");
        }

        private Task Mark_69_Show_Async() {
            return SendEventAsync(_mark_69, "show");
        }

        private void Mark_70_Hide() {
            _mark_70.StateMachine.SendEvent("hide");
        }

        private Task Mark_70_Hide_Async() {
            return SendEventAsync(_mark_70, "hide");
        }

        private void Mark_70_Show() {
            _mark_70.StateMachine.SendEvent("show");
        }

        private Task Mark_70_Show_Async() {
            return SendEventAsync(_mark_70, "show");
        }

        private void Mark_71_Hide() {
            _mark_71.StateMachine.SendEvent("hide");
        }

        private Task Mark_71_Hide_Async() {
            return SendEventAsync(_mark_71, "hide");
        }

        private void Mark_71_Show() {
            _mark_71.StateMachine.SendEvent("show");
        }

        private Task Mark_71_Show_Async() {
            return SendEventAsync(_mark_71, "show");
        }

        private void Mark_72_Hide() {
            _mark_72.StateMachine.SendEvent("hide");
        }

        private Task Mark_72_Hide_Async() {
            return SendEventAsync(_mark_72, "hide");
        }

        private void Mark_72_Show() {
            _mark_72.StateMachine.SendEvent("show");
        }

        private Task Mark_72_Show_Async() {
            return SendEventAsync(_mark_72, "show");
        }

        private void Mark_73_Hide() {
            _mark_73.StateMachine.SendEvent("hide");
        }

        private Task Mark_73_Hide_Async() {
            return SendEventAsync(_mark_73, "hide");
        }

        private void Mark_73_Show() {
            _mark_73.StateMachine.SendEvent("show");
        }

        private Task Mark_73_Show_Async() {
            return SendEventAsync(_mark_73, "show");
        }

        private void Mark_74_Hide() {
            _mark_74.StateMachine.SendEvent("hide");
        }

        private Task Mark_74_Hide_Async() {
            return SendEventAsync(_mark_74, "hide");
        }

        private void Mark_74_Show() {
            _mark_74.StateMachine.SendEvent("show");
        }

        private Task Mark_74_Show_Async() {
            return SendEventAsync(_mark_74, "show");
        }

        /// <summary>
        /// Final entry of _hideMarksActions at index 74, so it is the last event Reset sends.
        /// </summary>
        private void Mark_75_Hide() {
            _mark_75.StateMachine.SendEvent("hide");
        }

        private Task Mark_75_Hide_Async() {
            return SendEventAsync(_mark_75, "hide");
        }

        /// <summary>
        /// Final entry of _showMarksActions, and the highest ball ShowMark accepts: ShowMark(75)
        /// uses index 74 and lands here.
        /// </summary>
        private void Mark_75_Show() {
            _mark_75.StateMachine.SendEvent("show");
        }

        private Task Mark_75_Show_Async() {
            return SendEventAsync(_mark_75, "show");
        }

        #endregion

        /// <summary>
        /// Fills every node field by id lookup, walking down the hierarchy from the inherited
        /// _rootNode. The order is required, because each lookup searches inside a node found by an
        /// earlier line: _root comes from _rootNode, then the button, grid and marks come from
        /// _root, the sound comes from the button, and the marks come from _marks. Show, Hide,
        /// Reset, ShowMark and BallsBtn all read these fields, so they depend on this method having
        /// run.
        /// </summary>
        protected override void InitializeComponents() {
            // The only lookup made on _rootNode itself; everything else hangs below "root".
            _root = _rootNode.FindById<ControlNode>("root");
            // The button must be found before the sound lookup a few lines down, which searches
            // inside it.
            _btn_balls = _root.FindById<ButtonNode>("btn_balls");
            _grid = _root.FindById<SpriteNode>("grid");
            // Must be set before the 75 mark lookups that follow, since each of them searches
            // _marks.
            _marks = _root.FindById<ContainerNode>("marks");
            // Searches the button's subtree, not _root, so the sound node has to be a descendant
            // of "btn_balls".
            _mc_sfxTabClickSound = _btn_balls.FindById<SoundNode>("mc_sfxTabClickSound");
            // The ids run "mark_1" to "mark_75" and each is stored in the field with the same
            // number. That number-to-field match is what lets the delegate arrays turn a ball
            // number into the right node.
            _mark_1 = _marks.FindById<ControlNode>("mark_1");
            _mark_2 = _marks.FindById<ControlNode>("mark_2");
            _mark_3 = _marks.FindById<ControlNode>("mark_3");
            _mark_4 = _marks.FindById<ControlNode>("mark_4");
            _mark_5 = _marks.FindById<ControlNode>("mark_5");
            _mark_6 = _marks.FindById<ControlNode>("mark_6");
            _mark_7 = _marks.FindById<ControlNode>("mark_7");
            _mark_8 = _marks.FindById<ControlNode>("mark_8");
            _mark_9 = _marks.FindById<ControlNode>("mark_9");
            _mark_10 = _marks.FindById<ControlNode>("mark_10");
            _mark_11 = _marks.FindById<ControlNode>("mark_11");
            _mark_12 = _marks.FindById<ControlNode>("mark_12");
            _mark_13 = _marks.FindById<ControlNode>("mark_13");
            _mark_14 = _marks.FindById<ControlNode>("mark_14");
            _mark_15 = _marks.FindById<ControlNode>("mark_15");
            _mark_16 = _marks.FindById<ControlNode>("mark_16");
            _mark_17 = _marks.FindById<ControlNode>("mark_17");
            _mark_18 = _marks.FindById<ControlNode>("mark_18");
            _mark_19 = _marks.FindById<ControlNode>("mark_19");
            _mark_20 = _marks.FindById<ControlNode>("mark_20");
            _mark_21 = _marks.FindById<ControlNode>("mark_21");
            _mark_22 = _marks.FindById<ControlNode>("mark_22");
            _mark_23 = _marks.FindById<ControlNode>("mark_23");
            _mark_24 = _marks.FindById<ControlNode>("mark_24");
            _mark_25 = _marks.FindById<ControlNode>("mark_25");
            _mark_26 = _marks.FindById<ControlNode>("mark_26");
            _mark_27 = _marks.FindById<ControlNode>("mark_27");
            _mark_28 = _marks.FindById<ControlNode>("mark_28");
            _mark_29 = _marks.FindById<ControlNode>("mark_29");
            _mark_30 = _marks.FindById<ControlNode>("mark_30");
            _mark_31 = _marks.FindById<ControlNode>("mark_31");
            _mark_32 = _marks.FindById<ControlNode>("mark_32");
            _mark_33 = _marks.FindById<ControlNode>("mark_33");
            _mark_34 = _marks.FindById<ControlNode>("mark_34");
            _mark_35 = _marks.FindById<ControlNode>("mark_35");
            _mark_36 = _marks.FindById<ControlNode>("mark_36");
            _mark_37 = _marks.FindById<ControlNode>("mark_37");
            _mark_38 = _marks.FindById<ControlNode>("mark_38");
            _mark_39 = _marks.FindById<ControlNode>("mark_39");
            _mark_40 = _marks.FindById<ControlNode>("mark_40");
            _mark_41 = _marks.FindById<ControlNode>("mark_41");
            _mark_42 = _marks.FindById<ControlNode>("mark_42");
            _mark_43 = _marks.FindById<ControlNode>("mark_43");
            _mark_44 = _marks.FindById<ControlNode>("mark_44");
            _mark_45 = _marks.FindById<ControlNode>("mark_45");
            _mark_46 = _marks.FindById<ControlNode>("mark_46");
            _mark_47 = _marks.FindById<ControlNode>("mark_47");
            _mark_48 = _marks.FindById<ControlNode>("mark_48");
            _mark_49 = _marks.FindById<ControlNode>("mark_49");
            _mark_50 = _marks.FindById<ControlNode>("mark_50");
            _mark_51 = _marks.FindById<ControlNode>("mark_51");
            _mark_52 = _marks.FindById<ControlNode>("mark_52");
            _mark_53 = _marks.FindById<ControlNode>("mark_53");
            _mark_54 = _marks.FindById<ControlNode>("mark_54");
            _mark_55 = _marks.FindById<ControlNode>("mark_55");
            _mark_56 = _marks.FindById<ControlNode>("mark_56");
            _mark_57 = _marks.FindById<ControlNode>("mark_57");
            _mark_58 = _marks.FindById<ControlNode>("mark_58");
            _mark_59 = _marks.FindById<ControlNode>("mark_59");
            _mark_60 = _marks.FindById<ControlNode>("mark_60");
            _mark_61 = _marks.FindById<ControlNode>("mark_61");
            _mark_62 = _marks.FindById<ControlNode>("mark_62");
            _mark_63 = _marks.FindById<ControlNode>("mark_63");
            _mark_64 = _marks.FindById<ControlNode>("mark_64");
            _mark_65 = _marks.FindById<ControlNode>("mark_65");
            _mark_66 = _marks.FindById<ControlNode>("mark_66");
            _mark_67 = _marks.FindById<ControlNode>("mark_67");
            _mark_68 = _marks.FindById<ControlNode>("mark_68");
            _mark_69 = _marks.FindById<ControlNode>("mark_69");
            _mark_70 = _marks.FindById<ControlNode>("mark_70");
            _mark_71 = _marks.FindById<ControlNode>("mark_71");
            _mark_72 = _marks.FindById<ControlNode>("mark_72");
            _mark_73 = _marks.FindById<ControlNode>("mark_73");
            _mark_74 = _marks.FindById<ControlNode>("mark_74");
            // Last mark lookup; after this line every field the delegate arrays read has been
            // assigned.
            _mark_75 = _marks.FindById<ControlNode>("mark_75");
            // The base implementation runs only after all fields of this class are assigned, so
            // anything it does with this view sees the nodes already resolved.
            base.InitializeComponents();
        }
    }
}
