/*
 * Wraps one hidden item in the scene, found by its id as "item_{id}". It uses a state node to
 * show, hide and play the collect animation, and a touchable widget whose clicks are re-raised as
 * Clicked. GetCollectAction turns touch off, and Enable turns it back on.
 */
using Monosyne;
using Monosyne.Actions.Interval;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    internal class HiddenObjectsItemComponent : IHiddenObjectsItemComponent
    {
        private readonly AbstractNode               _rootNode;
        private readonly ControlNode                _states;
        private readonly Features.Utils.TouchableWidgetComponent _touchableWidgetComponent;

        public HiddenObjectsItemComponent(int id, AbstractNode rootNode)
        {
            Id = id;
            _rootNode = rootNode;
            _states = _rootNode.FindByIdAndVerify<ControlNode>($"item_{id}");
            FramePulse = _states.FramePulse;

            _touchableWidgetComponent = new Features.Utils.TouchableWidgetComponent(_rootNode.FindByIdAndVerify<WidgetNode>($"item_{id}")){AcceptTouch = true};
            _touchableWidgetComponent.Clicked += _ => Clicked();
        }

        public int      Id         { get; }
        public IFramePulse FramePulse { get; }
        /// <summary>
        /// World-space position of the item's state node, read again on each access.
        /// </summary>
        public Vector2D Position   => _states.TransformModel.WorldTransform.Position;

        public event System.Action Clicked = delegate {};

        public void SetVisibility(bool isVisible)
        {
            _states.ToState(isVisible ? "show" : "hide");
        }

        public AbstractIntervalAction GetCollectAction(bool isHintUsed)
        {
            // Lifts the item to its siblings' top draw order so its win animation is drawn over
            // neighbouring items. Touch is turned off so a second click cannot start another
            // collect.
            _rootNode.DrawOrder = _rootNode.GetMaxSiblingsDrawOrder();
            _touchableWidgetComponent.IsEnabled = false;
            // "win_hint" plays when a hint found the item, and "win" plays for a normal find.
            return _states.ChangeStateAndWait(isHintUsed ? "win_hint" : "win");
        }

        public void Enable()
        {
            _touchableWidgetComponent.IsEnabled = true;
        }
    }
}
