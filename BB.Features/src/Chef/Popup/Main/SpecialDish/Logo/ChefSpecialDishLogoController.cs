/*
 * Controller that shows the special dish logo. It creates the logo component from its Canvas on
 * initialization. On start it subscribes to ChefDataUpdated and also applies the logo straight
 * away, so the view is set now and again after each data refresh until stop unsubscribes. The path
 * comes from the path resolver, using the restaurant id, the special dish id and the owner type
 * given in Parameters.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.SpecialDish.Logo
{
    internal class ChefSpecialDishLogoController : ControllerBase
    {
        private readonly Parameters _parameters;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly Func<ContainerNode, IChefSpecialDishLogoComponent> _specialDishLogoComponentFactory;
        private readonly ChefEventAggregator _eventAggregator;
        private IChefSpecialDishLogoComponent _chefSpecialDishLogoComponent;

        public ChefSpecialDishLogoController(
            Parameters parameters,
            ChefSession chefSession,
            IChefResourcesPathResolver chefResourcesPathResolver,
            Func<ContainerNode, IChefSpecialDishLogoComponent> specialDishLogoComponentFactory,
            ChefEventAggregator eventAggregator)
        {
            _parameters = parameters;
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _specialDishLogoComponentFactory = specialDishLogoComponentFactory;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _chefSpecialDishLogoComponent = _specialDishLogoComponentFactory.Invoke(Canvas);
        }

        protected override void OnStart()
        {
            _eventAggregator.ChefDataUpdated.Subscribe(InitializeLogoComponent);
            // This direct call covers data that was already present before start, since the
            // subscription only reacts to later updates.
            InitializeLogoComponent();
        }

        protected override void OnStop()
        {
            _eventAggregator.ChefDataUpdated.Unsubscribe(InitializeLogoComponent);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The default value lets this one method serve as both the event handler and a direct
        /// call, and the mode argument is ignored.
        /// </summary>
        private void InitializeLogoComponent(ChefDataUpdatedEventMode _ = ChefDataUpdatedEventMode.GetDataReceived)
        {
            // All three checks must pass. If any fails, the component is not touched and keeps
            // whatever path it was given earlier.
            if (_chefSession.Restaurant.IsSpecialDishAvailable &&
                !_chefSession.Restaurant.SpecialDish.Locked &&
                _chefSession.Restaurant.IsSpecialDishCharactersEnabled)
            {
                _chefSpecialDishLogoComponent.Initialize(_chefResourcesPathResolver.GetSpecialDishLogoPath(
                    _chefSession.Restaurant.Id,
                    _chefSession.Restaurant.SpecialDish.Id,
                    _parameters.LogoOwner));
            }
        }

        /// <summary>
        /// Carries the logo owner type that is passed to the path resolver.
        /// </summary>
        public class Parameters
        {
            public readonly SpecialDishLogoOwnerType LogoOwner;

            public Parameters(SpecialDishLogoOwnerType logoOwner)
            {
                LogoOwner = logoOwner;
            }
        }
    }
}
