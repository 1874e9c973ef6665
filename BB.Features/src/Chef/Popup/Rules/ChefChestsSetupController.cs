/*
 * Fills the rules page's chest tooltip each time the controller starts. The component is built
 * over the Canvas at initialization, and each start feeds it a fresh view model from the chest
 * info provider.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Rules
{
    internal class ChefChestsSetupController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefChestsSetupComponent> _chestsSetupComponentFactory;
        private readonly IChefChestInfoProvider _infoProvider;

        private IChefChestsSetupComponent _chestsSetupComponent;

        public ChefChestsSetupController(
            IChefChestInfoProvider infoProvider,
            Func<ContainerNode, IChefChestsSetupComponent> chestsSetupComponentFactory)
        {
            _infoProvider = infoProvider;
            _chestsSetupComponentFactory = chestsSetupComponentFactory;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _chestsSetupComponent = _chestsSetupComponentFactory(Canvas);
        }

        protected override void OnStart()
        {
            // When the provider has no model, Setup is skipped and the tooltip nodes keep whatever
            // states they already have.
            if (_infoProvider.TryGetModel(out var model))
            {
                _chestsSetupComponent.Setup(new ChefChestInfoViewModel(model));
            }
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
