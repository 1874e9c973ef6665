/*
 * Builds gift center tooltips through the UI factory and returns the concrete generic tooltip
 * behind the IGiftCenterTooltip interface.
 */
using BB.Assets;
using BB.Features.GiftCenter.Views;

namespace BB.Features.GiftCenter
{
    /// <summary>
    /// Each call creates a new generic tooltip view.
    /// </summary>
    public class GiftCenterTooltipFactory : IGiftCenterTooltipFactory
    {
        private readonly IUiFactory _uiFactory;

        public GiftCenterTooltipFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }
        
        public IGiftCenterTooltip Create()
        {
            // The concrete type is fixed here, and callers see only the interface.
            return _uiFactory.Create<GenericGiftCenterTooltip>();
        }
    }
}
