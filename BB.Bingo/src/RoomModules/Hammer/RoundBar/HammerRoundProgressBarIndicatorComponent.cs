/*
 * Represents one progress indicator. It switches its state holder between an "on" state, whose
 * transition can be awaited, and a "default" off state. It also reports its node's world position
 * as an animation target.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public class HammerRoundProgressBarIndicatorComponent
    {
        private const string OnStateId = "on";
        private const string OffStateId = "default";

        private readonly ContainerNode _rootNode;
        private readonly IControlComponentHolder _componentHolder;

        public HammerRoundProgressBarIndicatorComponent(ContainerNode rootNode, IControlComponentHolder componentHolder)
        {
            _rootNode = rootNode;
            _componentHolder = componentHolder;
        }

        public Vector2D TargetWorldPosition => _rootNode.TransformModel.WorldTransform.Position;

        public Task OnAsync()
        {
            // The returned task ends when the holder's transition to "on" ends.
            return _componentHolder.ToStateAsync(OnStateId);
        }

        public void Off()
        {
            _componentHolder.ToState(OffStateId);
        }
    }
}
