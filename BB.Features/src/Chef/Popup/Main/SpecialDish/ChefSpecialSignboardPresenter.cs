/*
 * Presenter tying the signboard component to the chef session. Initialize must come first: it
 * builds the component from the node, keeps the controller for its view context and stop token,
 * and subscribes to the info button. Dispose unsubscribes. A click plays the signboard animation
 * behind an invisible overlay, logs analytics, and then opens the special dish info popup for the
 * session's current dish.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.SpecialDish
{
    internal class ChefSpecialSignboardPresenter : IChefSpecialSignboardPresenter
    {
        private readonly Func<ContainerNode, IChefSpecialSignboardComponent> _componentFactory;
        private readonly IShowSpecialDishInfoPopupCommand _showPopupCommand;
        private readonly ChefSession _chefSession;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private IChefSpecialSignboardComponent _component;
        private ControllerBase _controller;

        public ChefSpecialSignboardPresenter(
            Func<ContainerNode, IChefSpecialSignboardComponent> componentFactory,
            IShowSpecialDishInfoPopupCommand showPopupCommand,
            ChefSession chefSession,
            IOverlayFactory overlayFactory,
            IChefAnalytics chefAnalytics)
        {
            _componentFactory = componentFactory;
            _showPopupCommand = showPopupCommand;
            _chefSession = chefSession;
            _overlayFactory = overlayFactory;
            _chefAnalytics = chefAnalytics;
        }

        public void Initialize(ControllerBase controller, ContainerNode node)
        {
            _component = _componentFactory.Invoke(node);
            _controller = controller;
            _component.InfoButtonClicked += OnInfoButtonClicked;
        }

        public void Dispose()
        {
            _component.InfoButtonClicked -= OnInfoButtonClicked;
        }

        public void Show()
        {
            _component.Show();
        }

        public void Empty()
        {
            _component.Empty();
        }

        /// <summary>
        /// This is async void because it is an event handler that nothing awaits.
        /// </summary>
        private async void OnInfoButtonClicked()
        {
            // The child view context and the overlay stay alive until the popup command finishes,
            // then both are disposed in reverse order.
            using (var childViewContext = _controller.ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _component.AnimateClickAsync();
                // Returns after the animation if the controller was stopped meanwhile, so neither
                // analytics nor the popup follow.
                if (_controller.StopToken.IsCancellationRequested)
                {
                    return;
                }

                _chefAnalytics.SendSpecialDishWithDonationsNameplateClicked(_chefSession.Id);

                // Analytics has already been sent at this point, so a session with no current dish
                // still logs the click and only the popup is skipped.
                if (_chefSession.CurrentDish == null)
                {
                    return;
                }

                await _showPopupCommand.ExecuteAsync(_chefSession.CurrentDish.Name, childViewContext, _controller.StopToken);
            }
        }
    }
}
