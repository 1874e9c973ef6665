/*
 * Builds the cook-off challenge header for the current chef session. Both the header and its
 * recompletion tooltip are loaded from paths resolved by session id. The tooltip is attached to
 * the header before the header's dynamic effects are switched on.
 */
using BB.Assets;
using BB.Assets.Components;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.Headers.CookOffChallenge;
using ContentSystem;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal class ChefHeaderViewFactory : IChefHeaderViewFactory
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly IDynamicEffectsService _dynamicEffectsService;

        public ChefHeaderViewFactory(
            ChefSession chefSession,
            IChefResourcesPathResolver pathResolver,
            IUiFactory uiFactory,
            IDynamicEffectsService dynamicEffectsService)
        {
            _chefSession = chefSession;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _dynamicEffectsService = dynamicEffectsService;
        }

        public IChefCookOffChallengeHeaderView CreateCookOffChallengeHeaderView()
        {
            // The header path is used twice: to load the view, and through its folder to locate
            // the dynamic effects resources.
            var headerPath = _pathResolver.GetHeaderPath(_chefSession.Id, ChefHeaderType.CookOffChallenge);
            var headerView = _uiFactory.Create<IChefCookOffChallengeHeaderView>(headerPath);
            var tooltip = _uiFactory.Create<IChefRecompletionTooltip>(
                _pathResolver.GetRecompletionTooltipPath(_chefSession.Id));
            // The tooltip is created separately and handed to the header.
            headerView.SetTooltip(tooltip);

            // Effects are activated on the content of the view just created, so the caller
            // receives a header with effects already active.
            _dynamicEffectsService.ActivateDynamicEffects(
                headerView.Content,
                PathUtils.GetFolderPath(headerPath));

            return headerView;
        }
    }
}
