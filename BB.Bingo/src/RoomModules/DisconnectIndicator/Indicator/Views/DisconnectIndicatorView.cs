/*
 * Binds the shared disconnection-message scene to code and drives its state machine. The
 * SceneResource attribute names the scene bundle and object the view is built from.
 * InitializeComponents looks up the state node and its children by id before the base setup runs.
 * The public ShowAsync and Hide map to the "advent" and "hidden" state events of that node. The
 * other private helpers send the "idle" and "disappear" events, each in a blocking and an
 * awaitable form.
 */
using System.Threading.Tasks;
using ContentSystem.Scenes;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;
using BB;

namespace BB.Bingo.RoomModules.DisconnectIndicator.Indicator.Views
{
    [SceneResource("builtin/features/popups/shared/disconection_message", "disconection_message.object")]
    public class DisconnectIndicatorView : UiControl, IDisconnectIndicatorView
    {
        private ControlNode _states_unable_to_connect;
        private BitmapTextNode _unable_txt;
        private ControlNode _animated_arrow;

        public DisconnectIndicatorView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        
        }

        #region GENERATED AUTOMATICALLY BY SPARK. DO NOT MODIFY!!!

        /// <summary>
        /// Returns the task from the base class's SendEventAsync for "advent", so callers can await
        /// the show.
        /// </summary>
        public Task ShowAsync()
        {
            return States_unable_to_connect_Advent_Async();
        }

        /// <summary>
        /// Sends "hidden" directly to the node's state machine without waiting.
        /// </summary>
        public void Hide()
        {
            States_unable_to_connect_Hidden();
        }

        private void States_unable_to_connect_Hidden()
        {
            _states_unable_to_connect.StateMachine.SendEvent("hidden");
        }

        /// <summary>
        /// Sync helpers call StateMachine.SendEvent on the node itself; the _Async twins go through
        /// the base class's SendEventAsync and hand back its task.
        /// </summary>
        private Task States_unable_to_connect_Hidden_Async()
        {
            return SendEventAsync(_states_unable_to_connect, "hidden");
        }

        private void States_unable_to_connect_Advent()
        {
            _states_unable_to_connect.StateMachine.SendEvent("advent");
        }

        private Task States_unable_to_connect_Advent_Async()
        {
            return SendEventAsync(_states_unable_to_connect, "advent");
        }

        private void States_unable_to_connect_Idle()
        {
            _states_unable_to_connect.StateMachine.SendEvent("idle");
        }

        private Task States_unable_to_connect_Idle_Async()
        {
            return SendEventAsync(_states_unable_to_connect, "idle");
        }

        private void States_unable_to_connect_Disappear()
        {
            _states_unable_to_connect.StateMachine.SendEvent("disappear");
        }

        private Task States_unable_to_connect_Disappear_Async()
        {
            return SendEventAsync(_states_unable_to_connect, "disappear");
        }

        protected override void InitializeComponents()
        {
            // Children are searched under the state node, so it must be found first; the ids must
            // match the scene object exactly, including case.
            _states_unable_to_connect = _rootNode.FindById<ControlNode>("states_unable_to_connect");
            _unable_txt = _states_unable_to_connect.FindById<BitmapTextNode>("Unable_txt");
            _animated_arrow = _states_unable_to_connect.FindById<ControlNode>("animated_arrow");

            // Node fields are assigned before the base setup runs.
            base.InitializeComponents();
        }

        #endregion

    }
}
