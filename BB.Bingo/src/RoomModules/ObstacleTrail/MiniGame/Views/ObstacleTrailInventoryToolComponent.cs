/*
 * Wraps one inventory tool slot: its state holder, its amount label, and the node used as a fly
 * target. The count shown in the label is kept in _value and changed by adding deltas.
 * ShowChangeToolAmountAnimationAsync animates the label between two given numbers and leaves
 * _value as it is.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailInventoryToolComponent : IObstacleTrailInventoryToolComponent
    {
        private readonly IControlComponentHolder _inventoryToolStates;
        private readonly AbstractTextRendererNode _toolAmountTextNode;

        /// <summary>
        /// Running total shown in the label. It starts at zero, so a first ChangeToolAmount(4)
        /// shows "4" and a later ChangeToolAmount(-1) shows "3".
        /// </summary>
        private int _value;
        
        public ObstacleTrailInventoryToolComponent(AbstractNode rootNode)
        {
            // The state holder is looked up under the root's own id rather than a fixed child
            // name.
            _inventoryToolStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(rootNode.Id);
            _toolAmountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_tool_amount");
            FlyPoint = rootNode;
        }

        public AbstractNode FlyPoint { get; }
        
        public void ToStaticState() => _inventoryToolStates.ToState("static");
        
        public void ToBlinkState() => _inventoryToolStates.ToState("show_tool");

        public void ChangeToolAmount(int amount)
        {
            _value += amount;
            _toolAmountTextNode.SetText(_value.ToString());
        }

        /// <summary>
        /// Counts the label linearly from startValue to endValue over updateProgressTimeMs, driven
        /// by the slot's frame pulse. The token lets the caller stop the count early.
        /// </summary>
        public Task ShowChangeToolAmountAnimationAsync(int startValue, int endValue, int updateProgressTimeMs, CancellationToken token)
        {
            var action = new AnimateTextLabelIntValueAction(_toolAmountTextNode, 
                startValue, 
                endValue, 
                updateProgressTimeMs, 
                MathHelper.LinearIntInterpolationDelegate);

            return action.StartActionAsync(_inventoryToolStates.FramePulse, token);
        }

        public Task ToResetStateAsync(CancellationToken token) => _inventoryToolStates.ToStateAsync("reset_anim", token);
    }
}
