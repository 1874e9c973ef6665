/*
 * A one-way tooltip that shows by switching its "tooltip" holder to "show" and hides by playing
 * the "hide" state before calling the base Hide. OnHide raises Hidden before the base hide logic,
 * which lets the header view reset its icon and cancel the pending auto-hide. At construction the
 * content is fixed to its no-reward text variant.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Infrastructure;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Event = System.Action;
using Rectangle = Monosyne.Rectangle;
using CancellationToken = System.Threading.CancellationToken;

namespace BB.Features.Chef.Popup.Main.Headers.CookOffChallenge
{
    internal class ChefRecompletionTooltip : OneWayTooltip, IChefRecompletionTooltip
    {
        private readonly IControlComponentHolder _tooltipStates;

        /// <summary>
        /// Starts with an empty delegate, so Hidden() can be raised when nothing is subscribed.
        /// </summary>
        public event Event Hidden = delegate {};

        public ChefRecompletionTooltip(ContainerNode root, IHierarchicContentManager contentManager, InputManager inputManager) : base(root, contentManager, inputManager)
        {
            _tooltipStates = root.FindById<IControlComponentHolder>("tooltip");

            var tooltipContentStates = root.FindById<IControlComponentHolder>("tf_tooltip_container");
            tooltipContentStates.ToState("tf_tooltip_with_no_reward");
        }

        public async Task HideAsync(CancellationToken token)
        {
            // If the awaited state change throws or is cancelled, Hide() is not reached and Hidden
            // is not raised.
            await _tooltipStates.ToStateAsync("hide").WithFastCancellation(token);
            Hide();
        }

        protected override void OnShow()
        {
            _tooltipStates.ToState("show");
            base.OnShow();
        }

        protected override void OnHide()
        {
            Hidden();
            base.OnHide();
        }

        protected override Rectangle GetBoundingRect()
        {
            // The bounds are placed at the origin and take the content's size.
            return new Rectangle(Content.BoundingRect.Size());
        }
    }
}
