/*
 * Inner wheel view. It gives the base class its content node "inner_wheel_content" and state
 * holder "inner_wheel_states". It also keeps a separate "wheel_type_states" holder, which it uses
 * only to switch the wheel's look to "final_milestone".
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels
{
    internal class InnerWheelView : WheelViewBase, IInnerWheelView
    {
        private readonly IControlComponentHolder _wheelTypeStates;
        
        public InnerWheelView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, 
                   contentManager,
                   rootNode.FindByIdAndVerify<ContainerNode>("inner_wheel_content"), 
                   rootNode.FindByIdAndVerify<IControlComponentHolder>("inner_wheel_states"))
        {
            _wheelTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_type_states");
        }

        /// <summary>
        /// No member of this class switches to any other wheel type state.
        /// </summary>
        public void SwitchToFinalMilestoneView() 
            => _wheelTypeStates.ToState("final_milestone");
    }
}
