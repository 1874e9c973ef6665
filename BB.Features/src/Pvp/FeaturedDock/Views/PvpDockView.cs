/*
 * Drives the PvP dock icon's visuals through two state holders, a balance text node and a
 * countdown timer, all found under the root node. The icon wrapper calls Reset and then one Show
 * method per badge. When the countdown elapses, the view switches itself to the expired look.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.FeaturedDock.Views
{
    internal class PvpDockView : UiControl, IPvpDockView
    {
        private readonly IControlComponentHolder _availableArenaStates;
        private readonly IControlComponentHolder _rotationStates;
        private readonly TimerCountdownComponent _timerComponent;
        private readonly AbstractTextRendererNode _balanceTextNode;

        public PvpDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _availableArenaStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("new_item_states");
            _rotationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rotation_states");
            _balanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");
            _timerComponent = new TimerCountdownComponent(rootNode, null);
            // The elapsed handler is what turns a running ExpiredIn countdown into the expired
            // state without a new badge update.
            _timerComponent.OnElapsed += OnTimerElapsed;
        }

        /// <summary>
        /// Clears only the new-arena highlight. Rotation state, balance text and timer are left as
        /// they were.
        /// </summary>
        public void Reset()
        {
            _availableArenaStates.ToState("default");
        }

        public void ShowExpired()
        {
            // Ends the countdown, freezes the rotation on its static timer state and drops any
            // new-arena highlight.
            _timerComponent.OnEnded();
            _rotationStates.ToState("timer_static");
            _availableArenaStates.ToState("default");
        }

        public void ShowExpiredIn(DateTime time)
        {
            _timerComponent.StartTimer(time);
        }

        public void ShowBalance(int amount)
        {
            _balanceTextNode.SetText(amount.ToCommaSeparatedString());
        }

        public void ShowAvailableArena(int availableArenaId)
        {
            // The state name is built from the arena id, e.g. id 3 selects state new_item_3.
            _availableArenaStates.ToState($"new_item_{availableArenaId}");
        }

        protected override void OnDispose()
        {
            // Detaches OnTimerElapsed before the timer is disposed, then lets the base class
            // finish its own teardown.
            _timerComponent.OnElapsed -= OnTimerElapsed;
            _timerComponent.Dispose();
            base.OnDispose();
        }

        private void OnTimerElapsed()
        {
            // Timer expiry takes the same path as an Expired badge.
            ShowExpired();
        }
    }
}
