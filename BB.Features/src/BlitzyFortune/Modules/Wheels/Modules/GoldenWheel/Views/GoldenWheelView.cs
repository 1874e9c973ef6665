/*
 * Golden wheel view built on the spinnable wheel base. The constructor gives the base the
 * "wheel_content" node and the "wheel_states" switcher, and keeps placeholders for the purchase
 * button and its spinner. Celebration only switches a state. Showing the wheel runs the base show
 * animation together with the spin button, legs and shine animations.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views
{
    internal class GoldenWheelView : SpinnableWheelViewBase, IGoldenWheelView
    {
        private readonly ContainerNode _purchaseButtonPlaceholder;

        public GoldenWheelView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode,
            contentManager,
            rootNode.FindByIdAndVerify<ContainerNode>("wheel_content"),
            rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_states")
        )
        {
            _purchaseButtonPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("purchase_btn_ph");
            PurchaseButtonSpinnerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("spinner_ph");
        }

        public ContainerNode PurchaseButtonSpinnerPlaceholder { get; }

        public override AbstractAction GetStartCelebrationAnimationAction(BlackwhiteWonWedgesCombination wonWedgesCombination)
        {
            // The action switches the celebration state to "show" when it runs and ignores the won
            // wedges combination, so every combination gets the same celebration.
            return new FuncAction(() =>
            {
                CelebrationAnimationStates.ToState("show");
            });
        }
        
        /// <summary>
        /// The button is added as a plain child, with no scaling.
        /// </summary>
        public void SetPurchaseButton(IContentView button) => _purchaseButtonPlaceholder.AddChild(button);

        public override AbstractAction GetShowWheelAction()
        {
            // All five actions go into one Parallel. The spin button is shown and made inactive in
            // the same group, so it appears without being usable until it is made active again.
            return new Parallel(
                base.GetShowWheelAction(),
                WheelButton.GetShowAnimation(),
                new FuncAction(WheelButton.MakeInactive),
                WheelLegsVisibilityStates.GetActionToChangeStateAndWait("show"),
                TransitionShineStates.GetActionToChangeStateAndWait("play")
            );
        }
    }
}
