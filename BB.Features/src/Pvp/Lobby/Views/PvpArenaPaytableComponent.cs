/*
 * Wires one arena's paytable widget: the paytable button toggles a tooltip, and the tooltip's
 * shown and hidden events switch an arrow control between "opened" and "closed". The tooltip is
 * built on the "pt_tooltip_{index}" node, and that node also supplies the winner and loser reward
 * components. SetData fills in the maximum credits text, AnimateUpdateAsync plays the update
 * state, and Dispose detaches every handler this class attached.
 */
using System.Threading.Tasks;
using BB.Features.Common.Extension;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Views;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Lobby.Views
{
    internal class PvpArenaPaytableComponent : IPvpArenaPaytableComponent
    {
        private readonly AbstractButtonNode _paytableButton;
        private readonly AbstractTextRendererNode _maximumCreditsRewardText;
        private readonly IControlComponentHolder _tooltipArrowStates;
        private readonly ITooltipComponent _paytableTooltip;
        private readonly IControlComponentHolder _paytableStates;

        public PvpArenaPaytableComponent(ContainerNode rootNode, int index, InputManager inputManager)
        {
            _paytableButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("paytable");
            _paytableButton.Clicked += OnPaytableButtonClicked;

            _maximumCreditsRewardText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("win_tf");
            _tooltipArrowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("arrow");
            _paytableStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pt_animations");

            // The index picks this arena's tooltip node; for example, index 2 looks up
            // "pt_tooltip_2".
            var tooltipRootNode = rootNode.FindByIdAndVerify<ControlNode>($"pt_tooltip_{index}");
            _paytableTooltip = new TooltipComponent(inputManager, tooltipRootNode, tooltipRootNode, IsTouchAllowed,
                showState: "show_tooltip", hideState: "hide_tooltip");

            // These subscriptions keep the arrow in step with the tooltip whichever way it opens
            // or closes, not only through the button.
            _paytableTooltip.Shown += OnTooltipShown;
            _paytableTooltip.Hidden += OnTooltipHidden;

            WinnerRewardsComponent = tooltipRootNode.FindAndWrapWithRewardsComponent("winner_rewards");
            LooserRewardsComponent = tooltipRootNode.FindAndWrapWithRewardsComponent("looser_rewards");
        }

        public void SetData(PvpArenaPaytableModel arenaPaytable)
        {
            _maximumCreditsRewardText.SetText(arenaPaytable.MaximumCreditsReward.ToCommaSeparatedString());
        }

        public Task AnimateUpdateAsync()
        {
            return _paytableStates.ToStateAsync("update_animation");
        }

        /// <summary>
        /// Handlers are detached before the tooltip is disposed, so no shown or hidden event raised
        /// from this point on reaches this component.
        /// </summary>
        public void Dispose()
        {
            _paytableButton.Clicked -= OnPaytableButtonClicked;
            _paytableTooltip.Shown -= OnTooltipShown;
            _paytableTooltip.Hidden -= OnTooltipHidden;

            _paytableTooltip.Dispose();
        }

        private void OnPaytableButtonClicked()
        {
            _paytableTooltip.Toggle();
        }

        private void OnTooltipShown()
        {
            _tooltipArrowStates.ToState("opened");
        }

        private void OnTooltipHidden()
        {
            _tooltipArrowStates.ToState("closed");
        }

        /// <summary>
        /// Passed to the tooltip as its touch predicate. It returns false for points inside the
        /// paytable button, so touches there are left to the button's Clicked handler, which
        /// toggles the tooltip.
        /// </summary>
        private bool IsTouchAllowed(Point touchPoint)
        {
            return !_paytableButton.IsInPoint(touchPoint);
        }

        public IRewardsComponent WinnerRewardsComponent { get; }
        public IRewardsComponent LooserRewardsComponent { get; }
    }
}
