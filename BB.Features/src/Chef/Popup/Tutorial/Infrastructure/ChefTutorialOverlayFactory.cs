/*
 * Builds the tutorial overlay view through the UI factory, loading it from the tutorial path the
 * resolver returns for the current chef session's id. Each Create call asks the factory again, and
 * nothing is cached here.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal class ChefTutorialOverlayFactory : IChefTutorialOverlayFactory
    {
        private readonly ChefSession _session;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;

        public ChefTutorialOverlayFactory(ChefSession session, IUiFactory uiFactory, IChefResourcesPathResolver pathResolver)
        {
            _session = session;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
        }

        public IChefTutorialOverlayView Create()
        {
            return _uiFactory.Create<IChefTutorialOverlayView>(_pathResolver.GetTutorialPath(_session.Id), true);
        }
    }
}
