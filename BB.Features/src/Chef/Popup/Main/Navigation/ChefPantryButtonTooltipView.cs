/*
 * A tooltip on the pantry button with an info mode and an expires-in mode whose text is a live
 * countdown. Showing and hiding run the "tooltip_anim" states, and a click on the tooltip button
 * is raised again as Clicked. The countdown is driven by the game's frame pulse and is stopped and
 * released on dispose.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Assets;
using BB.Features.Chef.Common;
using BB.Features.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal class ChefPantryButtonTooltipView : UiControl, IChefPantryButtonTooltipView
    {
        private readonly IControlComponentHolder _tooltipAnimStates;
        private readonly IControlComponentHolder _tooltipTypeStates;

        private readonly Countdown _countdown;
        private readonly AbstractTextRendererNode _tooltipText;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even when nothing has
        /// subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public ChefPantryButtonTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _tooltipTypeStates = rootNode.FindById<IControlComponentHolder>("tooltip_type");
            _tooltipAnimStates = rootNode.FindById<IControlComponentHolder>("tooltip_anim");
            _tooltipText = rootNode.FindById<AbstractTextRendererNode>("tf_tooltip_text");
            rootNode.FindById<AbstractButtonNode>("tooltip_btn").Clicked += () => Clicked();

            _countdown = new Countdown(_rootNode.Game.FramePulse, 1000f, 1000f);
            _countdown.Updated += OnCountdownUpdated;
        }

        /// <summary>
        /// Each countdown tick rewrites the text with the time left.
        /// </summary>
        private void OnCountdownUpdated(TimeSpan timeLeft)
        {
            _tooltipText.SetText(TimeFormatter.ToCountdown(timeLeft));
        }

        public async Task ShowAsync()
        {
            await _tooltipAnimStates.ToStateAsync("start");
        }

        public async Task HideAsync()
        {
            await _tooltipAnimStates.ToStateAsync("hide");
        }

        public void ToExpiresInMode(DateTime expireTime)
        {
            _tooltipTypeStates.ToState("expire_in");
            // The countdown runs toward expireTime and feeds OnCountdownUpdated.
            _countdown.Start(expireTime);
        }

        public void ToInfoMode()
        {
            _tooltipTypeStates.ToState("info");
        }

        protected override void OnDispose()
        {
            // Stopped and unsubscribed before Dispose, so no tick reaches the text node of a
            // disposed view.
            _countdown.Stop();

            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Dispose();

            base.OnDispose();
        }
    }
}
