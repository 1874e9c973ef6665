/*
 * Shows the elite banner above the regular wheel. It relays clicks on the info and join buttons as
 * public events, drives a lock state holder and an overlay state holder, and owns a tooltip shown
 * on the top layer. LockBanner sets both holders to their locked look at once. The spin, lock-open
 * and unlock steps are then played through a task or through actions that callers compose.
 * Clicking the join button hides the tooltip first and then raises its event.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Features.Views.Components;
using BB.Features.BlitzyFortune.Views.Common;
using BB.Features.BlitzyFortune.Views.Components;
using BB.UI;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views
{
    internal class EliteBannerView : WheelTopBannerViewBase, IEliteBannerView
    {
        private readonly IControlComponentHolder _lockStates;
        private readonly IControlComponentHolder _overlayStates;
        private readonly AbstractButtonNode _joinEliteButton;
        private readonly TooltipComponent _infoTooltip;

        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscriber does not
        /// throw a NullReferenceException.
        /// </summary>
        public event Action InfoButtonClicked = () => { }; 
        public event Action JoinEliteButtonClicked = () => { }; 

        public EliteBannerView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager,
            IBlitzyFortuneTopLayerManager topLayerManager
        ) : base(
            rootNode,
            contentManager,
            "banner_states"
        )
        {
            _lockStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lock_states");
            _overlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("overlay_states");

            var infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("i_btn");
            infoButton.Clicked += () => InfoButtonClicked();

            _joinEliteButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("learn_btn");
            var infoTooltipMessageNode = rootNode.FindByIdAndVerify<ControlNode>("elite_tooltip");

            // The tooltip node serves as both its container and its state holder, and the touch
            // predicate below rejects touches that land on the join button.
            _infoTooltip = new TopLayerTooltipComponent(
                inputManager,
                tooltipContainerNode: infoTooltipMessageNode,
                tooltipStates: infoTooltipMessageNode,
                topLayerManager: topLayerManager,
                isTouchAllowedFunc: IsTouchAllowed,
                showState: "show",
                hideState: "hide"
            );

            _joinEliteButton.Clicked += OnJoinEliteButtonClicked;
        }

        /// <summary>
        /// Jumps both holders straight to "shown" with no animation; the unlock actions below move
        /// them on from there.
        /// </summary>
        public void LockBanner()
        {
            _lockStates.ToState("shown");
            _overlayStates.ToState("shown");
        }
        
        public Task PlayEliteWheelLockSpinAnimationAsync()
        {
            return _lockStates.ToStateAsync("spin");
        }

        public AbstractAction GetOpenAndHideLockAction()
        {
            return _lockStates.GetActionToChangeStateAndWait("unlock");
        }

        /// <summary>
        /// Returns an action instead of running it, so RegularOuterWheelView can play it in
        /// parallel with the wheel's own overlay unlock.
        /// </summary>
        public AbstractAction GetUnlockBannerAction()
        {
            return _overlayStates.GetActionToChangeStateAndWait("unlock");
        }

        public void ShowJoinEliteTooltip()
        {
            _infoTooltip.Show();
        }

        private void OnJoinEliteButtonClicked()
        {
            _infoTooltip.Hide();
            JoinEliteButtonClicked();
        }

        private bool IsTouchAllowed(Point touchPoint)
        {
            return !_joinEliteButton.IsInPoint(touchPoint);
        }
    }
}
