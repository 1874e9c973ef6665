/*
 * Renders the hidden objects featured dock icon, which has four parts: a widget state machine, a
 * show/hide level-eligibility state, a balance text and an expiry countdown. Each public method
 * drives exactly one of these parts. The countdown component is created by this view and disposed
 * with it.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.HiddenObjects.FeaturedDocks
{
    internal class HiddenObjectsDockView : UiControl, IHiddenObjectsDockView
    {
        private readonly IControlComponentHolder _widgetStates;
        private readonly IControlComponentHolder _levelEligibilityStates;
        private readonly AbstractTextRendererNode _symbolBalanceTextNode;
        private readonly TimerCountdownComponent _timerComponent;

        /// <summary>
        /// The scene under rootNode must contain nodes with the ids widget, level_eligible and
        /// tf_balance; they are looked up once here and reused by every update.
        /// </summary>
        public HiddenObjectsDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("widget");
            _levelEligibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("level_eligible");
            _symbolBalanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");

            _timerComponent = new TimerCountdownComponent(_rootNode);
        }

        public void AsExpired()
        {
            // An expired badge ends the countdown at once instead of starting it.
            _timerComponent.OnEnded();
        }

        public void AsExpiredIn(DateTime time)
        {
            _timerComponent.StartTimer(time);
        }

        public void AsNewCounter(int balance)
        {
            _symbolBalanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        public void SetLevelAvailability(bool isShown)
        {
            // True maps to the "show" state and false to "hide".
            _levelEligibilityStates.ToState(isShown ? "show" : "hide");
        }

        public void Reset()
        {
            // Only the widget state is reset; the balance text, eligibility state and timer keep
            // whatever they last showed.
            _widgetStates.ToState("logo_anim");
        }

        protected override void OnDispose()
        {
            // Disposes the countdown this view created before the base disposal runs.
            _timerComponent.Dispose();

            base.OnDispose();
        }
    }
}
