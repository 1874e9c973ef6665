/*
 * Binds a target-value widget made of three parts: a progress bar that positions it, a text node
 * that shows the number, and a state holder on "value_container" that plays transitions. When the
 * scene content raises "switchValueToBoost" on that same container, the view forwards it as
 * ValueChangeRequested so a listener can react. StartFlyValueWorldPosition gives callers a world
 * point to start a flying value from.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerGoalGatesTargetValueView : UiControl, IWomenSoccerGoalGatesTargetValueView
    {
        private readonly ProgressBarNode _positionProgressBarNode;
        private readonly AbstractTextRendererNode _textNode;
        private readonly AbstractNode _startFlyValueNode;
        private readonly IControlComponentHolder _transitionStates;

        /// <summary>
        /// The empty delegate lets the event be raised with no null check, even when nobody
        /// subscribes.
        /// </summary>
        public event Action ValueChangeRequested = delegate { };

        public WomenSoccerGoalGatesTargetValueView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _positionProgressBarNode = rootNode.FindByIdAndVerify<ProgressBarNode>("sector_text");
            _textNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_sector");
            _startFlyValueNode = rootNode.FindByIdAndVerify<AbstractNode>("start_fly_ph");

            // The "value_container" node is looked up twice: once as a state holder for
            // transitions and once as a container so the content event can be handled.
            _transitionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("value_container");
            rootNode.FindByIdAndVerify<ContainerNode>("value_container")
                .AddEventHandler("switchValueToBoost", _ =>
                {
                    ValueChangeRequested();
                });
        }

        /// <summary>
        /// The placeholder's position is local to its parent, so it goes through the parent's
        /// local-to-world transform to get a world point.
        /// </summary>
        public Vector2D StartFlyValueWorldPosition => _startFlyValueNode.Parent.CalculateLocalToWorld(_startFlyValueNode.TransformModel.Position);

        public void SetProgress(float value) => _positionProgressBarNode.Numeric.Value = value;

        public void SetValue(int value) => _textNode.SetText(value.ToCommaSeparatedString());

        /// <summary>
        /// This only switches the container state to "transition_boost" and sets no number.
        /// </summary>
        public void SetValueUpdatingState() => _transitionStates.ToState("transition_boost");
    }
}
