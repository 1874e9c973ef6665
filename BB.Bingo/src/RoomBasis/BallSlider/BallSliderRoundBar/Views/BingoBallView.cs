/*
 * Displays one bingo ball from the "ball.object" scene. SetNumber writes the number into the text
 * node and switches the ball's state machine to the look of the column that number belongs to. The
 * column comes from the GetBallColumn extension and is sent as a lowercase string event. The
 * private Ball_states_* helpers send the event names "b", "i", "n", "g" and "o" directly, each
 * with an awaitable variant. The node fields are filled by InitializeComponents before they are
 * used.
 */
using BB.Assets;
using BB.Features.BingoColumn;
using BB.MonosyneExt;
using ContentSystem;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views
{
    [SceneResource("builtin/bingo", "ball.object")]
    internal class BingoBallView : UiControl, IBallView
    {
        #region Fields

        private ControlNode _ball;
        private ControlNode _ball_states;
        private BitmapTextNode _tf_ball_number;


        #endregion

        #region Constructors

        public BingoBallView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        #endregion

        #region Implementation of IBallView

        public void SetNumber(int number)
        {
            _tf_ball_number.SetText(number.ToString());
            // The column, not the number itself, picks the visual state.
            var column = number.GetBallColumn();
            SetStateByColumnType(column);
        }

        #endregion

        private void SetStateByColumnType(BingoColumn column)
        {
            // Lowercasing the enum name turns a name such as N into "n", matching the event names
            // the helpers below send.
            var columnType = column.ToString().ToLower();
            // Sent as a ParamEvent that carries the string, unlike the helpers below, which send
            // plain event names.
            _ball_states.StateMachine.SendEvent(new ParamEvent<string>(columnType));
        }

        #region State machine transitions funcs
        private void Ball_states_B()
        {
            _ball_states.StateMachine.SendEvent("b");
        }

        private System.Threading.Tasks.Task Ball_states_B_Async()
        {
            return this.SendEventAsync(_ball_states, "b");
        }

        private void Ball_states_I()
        {
            _ball_states.StateMachine.SendEvent("i");
        }

        private System.Threading.Tasks.Task Ball_states_I_Async()
        {
            return this.SendEventAsync(_ball_states, "i");
        }

        private void Ball_states_N()
        {
            _ball_states.StateMachine.SendEvent("n");
        }

        private System.Threading.Tasks.Task Ball_states_N_Async()
        {
            return this.SendEventAsync(_ball_states, "n");
        }

        private void Ball_states_G()
        {
            _ball_states.StateMachine.SendEvent("g");
        }

        private System.Threading.Tasks.Task Ball_states_G_Async()
        {
            return this.SendEventAsync(_ball_states, "g");
        }

        private void Ball_states_O()
        {
            _ball_states.StateMachine.SendEvent("o");
        }

        private System.Threading.Tasks.Task Ball_states_O_Async()
        {
            return this.SendEventAsync(_ball_states, "o");
        }
        #endregion

        #region InitializeComponents

        protected override void InitializeComponents()
        {
            _ball = _rootNode.FindById<ControlNode>("ball");
            // The state node and the text node are both looked up under the "ball" node, so that
            // node has to be found first.
            _ball_states = _ball.FindById<ControlNode>("ball_states");
            _tf_ball_number = _ball.FindById<BitmapTextNode>("tf_ball_number");

            base.InitializeComponents();
        }
        #endregion
    }
}
