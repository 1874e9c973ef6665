/*
 * Tooltip that shows a text and hides itself when a countdown to a given expiration ends.
 * ShowTooltip stores the text and the expiration before calling Show. OnShow then sets the text,
 * waits for the "show" state, and only then starts the countdown, whose end triggers Hide.
 */
using System;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CardDiscount.BffDiscountTooltip.Views
{
    internal class BffDiscountTooltipView : Tooltip, ICountdownView, IBffDiscountTooltipView
    {
        private readonly ControlNode _tooltip;
        private readonly AbstractTextRendererNode _tfContent;
        private readonly CountdownBehavior _countdownBehavior;

        private string _tooltipText;
        private DateTime _expirationTime;
        
        public BffDiscountTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) 
            : base(rootNode, contentManager, inputManager)
        {
            _tooltip = rootNode.FindByIdAndVerify<ControlNode>("tooltip_states");
            _tfContent = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_content");
            _countdownBehavior = new CountdownBehavior(_tooltip.FramePulse, this, 1000f, 1000f);

            // With automatic removal turned off, OnHide removes the content from its parent itself
            // after switching to the "hide" state.
            RemoveOnHide = false;
        }
        
        public void ShowTooltip(ContainerNode parentNode, string tooltipText, DateTime expirationTime)
        {
            _tooltipText = tooltipText;
            _expirationTime = expirationTime;
            Show(parentNode);
        }

        public void OnStarted()
        {
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
        }

        public void OnEnded()
        {
            Hide();
        }

        protected override Rectangle GetBoundingRect()
        {
            return Rectangle.Empty;
        }

        protected override Vector2D HandleOffset(Vector2D offset)
        {
            return offset;
        }

        protected override void OnDispose()
        {
            _countdownBehavior.Stop();
            _countdownBehavior.DisposeIfNotNull();
            base.OnDispose();
        }

        protected override void OnHide()
        {
            _tooltip.ToState("hide");
            Content.RemoveFromParentSafe();
            base.OnHide();
        }

        protected override async void OnShow()
        {
            _tfContent.SetText(_tooltipText);

            await _tooltip.ToStateAsync("show");

            // Because this runs after the await, the time spent in the show transition still
            // counts against the fixed expiration time chosen by the caller.
            _countdownBehavior.Start(_expirationTime);
        }
    }
}
