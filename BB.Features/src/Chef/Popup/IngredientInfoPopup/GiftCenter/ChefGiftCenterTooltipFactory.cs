/*
 * Creates chef gift center tooltips from a layout path. The path is resolved once, in the
 * constructor, from the session id, and every Create call builds a new ChefGiftCenterTooltip from
 * that same path.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Views;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.GiftCenter {
    internal class ChefGiftCenterTooltipFactory: IGiftCenterTooltipFactory {
        private readonly IUiFactory _uiFactory;
        private readonly string _tooltipPath;

        public ChefGiftCenterTooltipFactory(IUiFactory uiFactory, IChefResourcesPathResolver pathResolver, ChefSession session) {
            _uiFactory = uiFactory;
            _tooltipPath = pathResolver.GetGiftCenterTooltipPath(session.Id);
        }

        public IGiftCenterTooltip Create() => _uiFactory.Create<ChefGiftCenterTooltip>(_tooltipPath, true);
    }
}
