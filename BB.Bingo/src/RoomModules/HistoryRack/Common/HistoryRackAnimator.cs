/*
 * Raises the history rack by moving the layout node rack_pl_states into its show state, through
 * that node's control component state machine.
 */
using BB.Bingo.Room.Common.Layout;
using BB.MonosyneExt.Utils;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HistoryRack.Common
{
    internal class HistoryRackAnimator : IHistoryRackAnimator
    {
        private readonly IControlComponentHolder _rackControlComponent;

        public HistoryRackAnimator(IBingoRoomLayoutView bingoRoomLayoutView)
        {
            _rackControlComponent = bingoRoomLayoutView.GetNode<AbstractNode>("rack_pl_states") as IControlComponentHolder;
        }

        public void MoveUpHistoryRack()
        {
            var animState = _rackControlComponent.StateMachine.FindStateById("default");
            // The switch happens only while the default state is not inactive; otherwise the call
            // does nothing.
            if (animState.Status != StateStatus.Inactive)
            {
                _rackControlComponent.ToState("show");
            }
        }
    }
}
