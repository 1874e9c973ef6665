/*
 * UI control for the pantry pass benefit tooltip. It shows and hides through the "start" and
 * "hide" states of its animation holder, re-raises its button clicks through Clicked, and writes a
 * cooldown countdown to its text node on each frame-pulse update once SetCooldownTimer starts it.
 * Disposal stops, detaches and disposes the countdown before the base control is disposed.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal class PantryPassBenefitTooltip : UiControl, IPantryPassBenefitTooltip
    {
        private readonly IControlComponentHolder _tooltipAnimStates;
        private readonly Countdown _countdown;
        private readonly AbstractTextRendererNode _tooltipText;

        public event Action Clicked = () => { };

        public PantryPassBenefitTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _tooltipAnimStates = rootNode.FindById<IControlComponentHolder>("tooltip_anim");
            _tooltipText = rootNode.FindById<AbstractTextRendererNode>("tf_cooldown");
            rootNode.FindById<AbstractButtonNode>("tooltip_btn").Clicked += () => Clicked();

            // _rootNode comes from the UiControl base; the countdown ticks on the game's frame
            // pulse.
            _countdown = new Countdown(_rootNode.Game.FramePulse);
            _countdown.Updated += OnCountdownUpdated;
        }

        public async Task ShowAsync()
        {
            await _tooltipAnimStates.ToStateAsync("start");
        }

        public async Task HideAsync()
        {
            await _tooltipAnimStates.ToStateAsync("hide");
        }

        public void SetCooldownTimer(DateTime cooldownTime)
        {
            _countdown.Start(cooldownTime);
        }

        /// <summary>
        /// Stopping and detaching first means no further update writes to the text node during or
        /// after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            _countdown.Stop();
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Each update replaces the text with the remaining time as formatted by TimeFormatter.
        /// </summary>
        private void OnCountdownUpdated(TimeSpan timeLeft)
        {
            _tooltipText.SetText(TimeFormatter.ToCountdown(timeLeft));
        }
    }
}
