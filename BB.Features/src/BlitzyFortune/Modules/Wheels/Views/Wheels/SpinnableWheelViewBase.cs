/*
 * Extends the base wheel view with a spin-button component and state holders for the wheel legs,
 * the celebration animation, its visibility and a transition shine, all resolved by id in the
 * constructor. Subclasses pass in the wheel content node and wheel state holder, and decide how a
 * won-wedge combination starts a celebration. Hide switches the button and legs to hidden at once
 * and then defers to the base class. The hide and show actions combine the base wheel animation
 * with the button and legs animations, plus either the celebration-visibility hide or the shine
 * play.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Components;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels
{
    /// <summary>
    /// Wheel with a spin button, legs, celebration and shine states. All of these nodes must exist
    /// under rootNode.
    /// </summary>
    internal abstract class SpinnableWheelViewBase : WheelViewBase
    {
        protected readonly IControlComponentHolder WheelLegsVisibilityStates;
        /// <summary>
        /// Subclasses switch this holder to a state named per won-wedge combination, as
        /// OuterWheelViewBase does.
        /// </summary>
        protected readonly IControlComponentHolder CelebrationAnimationStates;
        protected readonly IControlComponentHolder CelebrationAnimationVisibilityStates;
        protected readonly IControlComponentHolder TransitionShineStates;
        
        public IWheelButtonComponent WheelButton { get; }

        /// <summary>
        /// OuterWheelViewBase returns EmptyAction for combinations it has no state name for.
        /// </summary>
        public abstract AbstractAction GetStartCelebrationAnimationAction(BlackwhiteWonWedgesCombination wonWedgesCombination);
        
        protected SpinnableWheelViewBase(ContainerNode rootNode, 
                                        IHierarchicContentManager contentManager,
                                        ContainerNode wheelContentNode,
                                        IControlComponentHolder wheelStatesNode) 
            : base(rootNode, contentManager, wheelContentNode, wheelStatesNode)
        {
            WheelLegsVisibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_legs_visibility_states");
            CelebrationAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("top_wedge_win_animation_states");
            CelebrationAnimationVisibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("top_wedge_win_animation_visibility_states");
            TransitionShineStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("transition_shine_states");
            
            // The button component wraps the "spin_btn_states" control node, not the clickable
            // "spin_btn" node.
            WheelButton = new WheelButtonComponent(rootNode.FindByIdAndVerify<ControlNode>("spin_btn_states"));
        }

        public override void Hide()
        {
            // These are instant state switches, not animations, and they run before the base wheel
            // is hidden.
            WheelButton.MakeHidden();
            WheelLegsVisibilityStates.ToState("hidden");
            base.Hide();
        }

        public override AbstractAction GetHideWheelAction()
        {
            // The hide action also hides the celebration visibility. Show does not restore it, but
            // plays the transition shine instead.
            return new Parallel(base.GetHideWheelAction(), 
                                        WheelButton.GetHideAnimation(),
                                        WheelLegsVisibilityStates.GetActionToChangeStateAndWait("hide"),
                                        CelebrationAnimationVisibilityStates.GetActionToChangeStateAndWait("hide"));
        }

        public override AbstractAction GetShowWheelAction()
        {
            // The shine plays in the same Parallel as the button and legs show animations.
            return new Parallel(base.GetShowWheelAction(), 
                                WheelButton.GetShowAnimation(),
                                WheelLegsVisibilityStates.GetActionToChangeStateAndWait("show"),
                                TransitionShineStates.GetActionToChangeStateAndWait("play"));
        }
    }
}
