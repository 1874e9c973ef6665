/*
 * Sets up a featured popup's close button from its model. A modal popup has its close button
 * hidden and back-button closing disabled. A non-modal popup with a positive delay also loses
 * back-button closing; a timer component from the injected factory runs the delay and, once it
 * reports the button shown, re-enables back-button closing. When the popup is neither modal nor
 * delayed, nothing changes. Dispose releases the timer component if one was created.
 */
using System;
using System.Threading;
using BB.Features.FeaturedSystem.Features.Model;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Views
{
    internal class FeaturedClosePopupComponent : IFeaturedClosePopupComponent
    {
        private readonly IClosableFeaturedPopup _closableFeaturedPopup;
        private readonly Func<ControlNode, AbstractNode, IFeaturedCloseButtonTimerComponent> _timerComponentFactory;
        /// <summary>
        /// Only assigned on the delayed, non-modal path; otherwise it stays null.
        /// </summary>
        private IFeaturedCloseButtonTimerComponent _featuredCloseButtonTimerComponent;

        public FeaturedClosePopupComponent(IClosableFeaturedPopup closableFeaturedPopup, Func<ControlNode, AbstractNode, IFeaturedCloseButtonTimerComponent> timerComponentFactory)
        {
            _closableFeaturedPopup = closableFeaturedPopup;
            _timerComponentFactory = timerComponentFactory;
        }

        public void ConfigureCloseButton(FeaturePopupCloseButtonModel closeButtonModel, CancellationToken token)
        {
            var timerNode = _closableFeaturedPopup.TimerNode;
            var closeButtonNode = _closableFeaturedPopup.CloseButtonNode;

            if (closeButtonModel.IsModal)
            {
                closeButtonNode.Visible = false;
                _closableFeaturedPopup.DisablePopupCloseOnBackButton();
            }
            else if (closeButtonModel.CloseButtonDelay > TimeSpan.Zero)
            {
                _closableFeaturedPopup.DisablePopupCloseOnBackButton();
                _featuredCloseButtonTimerComponent = _timerComponentFactory(timerNode, closeButtonNode);
                // Subscribing before Start means the event is not missed if Start raises it before
                // returning.
                _featuredCloseButtonTimerComponent.CloseButtonIsShown += OnCloseButtonIsShown;
                _featuredCloseButtonTimerComponent.Start(closeButtonModel, token);
            }
        }

        public void Dispose()
        {
            _featuredCloseButtonTimerComponent.DisposeIfNotNull();
        }

        private void OnCloseButtonIsShown()
        {
            _closableFeaturedPopup.EnablePopupCloseOnBackButton();
            // One-shot handler: it unsubscribes after the first notification.
            _featuredCloseButtonTimerComponent.CloseButtonIsShown -= OnCloseButtonIsShown;
        }
    }
}
