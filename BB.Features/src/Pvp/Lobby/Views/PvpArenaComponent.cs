/*
 * Wraps one arena entry of the PVP lobby scene. The constructor looks up the button, three text
 * nodes and two tooltip containers under the root node. The tooltip container ids end in the arena
 * index, so index 2 uses "arena_tooltip_2" and "oob_tooltip_2". Button clicks are re-raised as
 * ArenaButtonClicked. SetData fills the button state, the price and the paytable from a model. The
 * two toggle methods write a comma-separated number into their text node before toggling the
 * matching tooltip. Dispose releases the tooltips and the paytable component.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Lobby.Views
{
    internal class PvpArenaComponent : IPvpArenaComponent
    {
        private readonly AbstractButtonNode _arenaButton;
        private readonly AbstractTextRendererNode _priceText;
        private readonly AbstractTextRendererNode _progressToUnlockText;
        private readonly AbstractTextRendererNode _missingPointsText;
        private readonly ContainerNode _lockedArenaTooltipContainer;
        private readonly ControlNode _outOfBalanceTooltipContainer;
        private readonly ITooltipComponent _lockedArenaTooltip;
        private readonly ITooltipComponent _outOfBalanceTooltip;

        /// <summary>
        /// The empty default handler means Invoke always has a target, even when nothing has
        /// subscribed.
        /// </summary>
        public event Action ArenaButtonClicked = () => { };

        public PvpArenaComponent(
            ContainerNode rootNode,
            int index,
            InputManager inputManager,
            Func<ContainerNode, int, IPvpArenaPaytableComponent> paytableComponentFactory)
        {
            RootNode = rootNode;
            _arenaButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("arena");
            // The lambda reads the event field at click time, so handlers added after construction
            // are still called.
            _arenaButton.Clicked += () => ArenaButtonClicked.Invoke();
            _priceText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("price_tf");
            _progressToUnlockText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tooltip_tf");
            _missingPointsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("balance_tooltip_tf");
            
            var lockedArenaTooltipContainer = rootNode.FindByIdAndVerify<ControlNode>($"arena_tooltip_{index}");
            _lockedArenaTooltipContainer = lockedArenaTooltipContainer;
            // The same container is passed twice, as both of the first two node arguments. The
            // touch filter below decides which touches the tooltip accepts.
            _lockedArenaTooltip = new TooltipComponent(
                inputManager, 
                lockedArenaTooltipContainer, 
                lockedArenaTooltipContainer,
                isTouchAllowedFunc: IsLockedArenaTooltipTouchAllowed);
            
            _outOfBalanceTooltipContainer = rootNode.FindByIdAndVerify<ControlNode>($"oob_tooltip_{index}");
            _outOfBalanceTooltip = new TooltipComponent(
                inputManager, 
                _outOfBalanceTooltipContainer, 
                _outOfBalanceTooltipContainer,
                isTouchAllowedFunc: IsOutOfBalanceTooltipTouchAllowed);

            // The paytable is built last, from the same root and index, through the injected
            // factory.
            PaytableComponent = paytableComponentFactory(rootNode, index);
        }

        public IPvpArenaPaytableComponent PaytableComponent { get; }

        public AbstractNode RootNode { get; }

        public void SetData(PvpArenaModel arena)
        {
            // An opened arena puts the button in the "up" state, and a locked arena puts it in
            // "dis".
            _arenaButton.ToState(arena.IsOpened ? "up" : "dis");

            _priceText.SetText(arena.Price.ToCommaSeparatedString());

            PaytableComponent.SetData(arena.Paytable);
        }

        public void ToggleLockedArenaTooltip(int progressLeftToUnlock)
        {
            // The text is set before the toggle, so a tooltip that opens already shows the current
            // number.
            _progressToUnlockText.SetText(progressLeftToUnlock.ToCommaSeparatedString());

            _lockedArenaTooltip.Toggle();
        }

        public void ToggleNotEnoughPointsTooltip(int missingPoints)
        {
            _missingPointsText.SetText(missingPoints.ToCommaSeparatedString());

            _outOfBalanceTooltip.Toggle();
        }

        /// <summary>
        /// The returned task finishes when the button's "unlock_anim" state transition finishes.
        /// </summary>
        public Task UnlockAsync() => _arenaButton.ToStateAsync("unlock_anim");

        /// <summary>
        /// Only the components created here are disposed. The scene nodes found under the root are
        /// not disposed here.
        /// </summary>
        public void Dispose()
        {
            _lockedArenaTooltip.Dispose();
            _outOfBalanceTooltip.Dispose();
            PaytableComponent.Dispose();
        }

        /// <summary>
        /// Returns false only when the touch lands on the arena button but outside the tooltip's
        /// bounding rect. A touch on the button outside the tooltip gives false. A touch elsewhere,
        /// or inside the tooltip, gives true.
        /// </summary>
        private bool IsLockedArenaTooltipTouchAllowed(Point touchPoint)
        {
            return !_arenaButton.IsInPoint(touchPoint)
                   || _lockedArenaTooltipContainer.IsInPoint(touchPoint, _lockedArenaTooltipContainer.BoundingRect);
        }

        /// <summary>
        /// Uses the same rule as the locked-arena filter, checked against the out-of-balance
        /// tooltip container.
        /// </summary>
        private bool IsOutOfBalanceTooltipTouchAllowed(Point touchPoint)
        {
            return !_arenaButton.IsInPoint(touchPoint)
                   || _outOfBalanceTooltipContainer.IsInPoint(touchPoint, _outOfBalanceTooltipContainer.BoundingRect);
        }
    }
}
