/*
 * Child controller that creates a video button component on its canvas during initialize and
 * listens for its clicks only between start and stop. A click sends an analytics event with the
 * session id and the current category set id. It then triggers the featured video of the current
 * category's set, keeping an invisible overlay and an uncontrolled-playback registration alive
 * until the trigger finishes. Both ids come from ChefSession.CurrentCategory, which
 * ChefMenuControllerBase sets whenever it shows a category page.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Popup.Main.Menu.Main.Item;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Infra.Coordinators;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Chef.Infrastructure.Analytics;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Menu
{
    class ChefMenuVideoButtonsController : ControllerBase
    {
        readonly Func<ContainerNode, IChefMenuVideoButtonComponent> _videoButtonComponentFactory;
        readonly IMusicCoordinator _musicCoordinator;
        readonly ChefSession _chefSession;
        readonly IOverlayFactory _overlayFactory;
        readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        readonly IChefAnalytics _chefAnalytics;

        IChefMenuVideoButtonComponent _videoButtonComponent;

        public ChefMenuVideoButtonsController(
            ChefSession chefSession,
            IOverlayFactory overlayFactory,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IChefAnalytics chefAnalytics,
            Func<ContainerNode, IChefMenuVideoButtonComponent> videoButtonComponentFactory,
            IMusicCoordinator musicCoordinator)
        {
            _videoButtonComponentFactory = videoButtonComponentFactory;
            _musicCoordinator = musicCoordinator;
            _chefSession = chefSession;
            _overlayFactory = overlayFactory;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _chefAnalytics = chefAnalytics;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The canvas is the one the parent passed when adding this controller;
            // ChefMenuControllerBase passes its menu view content.
            _videoButtonComponent = _videoButtonComponentFactory(Canvas);
        }

        protected override void OnStart()
        {
            _videoButtonComponent.Clicked += OnSetVideoButtonClicked;
        }

        protected override void OnStop()
        {
            _videoButtonComponent.Clicked -= OnSetVideoButtonClicked;
        }
        
        protected override void OnDispose() {}
        
        /// <summary>
        /// Handler for the component's Clicked event; as async void, it returns at the await and
        /// the click source does not wait for the trigger.
        /// </summary>
        async void OnSetVideoButtonClicked()
        {
            _chefAnalytics.SendSetVideoButtonClicked(_chefSession.Id, _chefSession.CurrentCategory.CategorySet.Id);
            // The two using blocks are disposed in reverse order once TriggerAsync completes or
            // throws, which removes the overlay and ends the playback registration.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                await _featuredTriggeringSystem.TriggerAsync(_chefSession.CurrentCategory.CategorySet.SetVideoFeatureId, this);
            }
        }
    }
}
