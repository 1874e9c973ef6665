using System;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    /// <summary>
    /// Relays four logo requests from the chef event aggregator to a logo component built on this
    /// controller's Canvas, choosing branding or regular logo, with or without animation.
    /// Subscriptions last from OnInitialize to OnDispose, so requests are handled even while the
    /// controller is stopped; OnStart and OnStop do nothing.
    /// </summary>
    internal class SpecialDishCharactersController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefBannersPanelLogoComponent> _logoComponentFactory;
        private readonly ChefEventAggregator                             _eventAggregator;

        private IChefBannersPanelLogoComponent _characterComponent;

        public SpecialDishCharactersController(
            Func<ContainerNode, IChefBannersPanelLogoComponent> logoComponentFactory,
            ChefEventAggregator                             eventAggregator
        )
        {
            _eventAggregator     = eventAggregator;
            _logoComponentFactory = logoComponentFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The component must exist before the subscriptions below, because any request calls
            // it directly.
            _characterComponent = _logoComponentFactory(Canvas);

            _eventAggregator.SpecialDishBannerBrandingLogoRequested.Subscribe(ShowSpecialDishBranding);
            _eventAggregator.SpecialDishBannerRegularLogoRequested.Subscribe(ShowSpecialDishRegularLogo);

            _eventAggregator.SpecialDishBannerBrandingLogoWithAnimationRequested.Subscribe(ShowSpecialDishBrandingWithAnimation);
            _eventAggregator.SpecialDishBannerRegularLogoWithAnimationRequested.Subscribe(ShowSpecialDishRegularLogoWithAnimation);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        /// <summary>
        /// Removes the same four handlers added in OnInitialize, in the same order.
        /// </summary>
        protected override void OnDispose()
        {
            _eventAggregator.SpecialDishBannerBrandingLogoRequested.Unsubscribe(ShowSpecialDishBranding);
            _eventAggregator.SpecialDishBannerRegularLogoRequested.Unsubscribe(ShowSpecialDishRegularLogo);

            _eventAggregator.SpecialDishBannerBrandingLogoWithAnimationRequested.Unsubscribe(ShowSpecialDishBrandingWithAnimation);
            _eventAggregator.SpecialDishBannerRegularLogoWithAnimationRequested.Unsubscribe(ShowSpecialDishRegularLogoWithAnimation);
        }

        private void ShowSpecialDishBranding()
        {
            _characterComponent.ShowBrandingLogo();
        }

        private void ShowSpecialDishRegularLogo()
        {
            _characterComponent.ShowRegularLogo();
        }

        private void ShowSpecialDishBrandingWithAnimation()
        {
            _characterComponent.ShowBrandingLogoWithAnimation();
        }

        private void ShowSpecialDishRegularLogoWithAnimation()
        {
            _characterComponent.ShowRegularLogoWithAnimation();
        }
    }
}
