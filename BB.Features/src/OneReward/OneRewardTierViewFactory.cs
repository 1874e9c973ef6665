/*
 * Creates tier views through the UI factory and sets their tier: either the bare icon view or the
 * icon-with-text view, for the service's current tier or for a given one. The current tier is read
 * from the service each time a view is created.
 */
namespace BB.Features.OneReward
{
    using BB.Assets;
    using BB.Features.OneReward.Views;
    
    public class OneRewardTierViewFactory : IOneRewardTierViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IOneRewardService _oneRewardService;

        public OneRewardTierViewFactory(IUiFactory uiFactory, IOneRewardService oneRewardService)
        {
            _uiFactory = uiFactory;
            _oneRewardService = oneRewardService;
        }

        public IOneRewardTierView Create()
        {
            // Parameterless Create gives the text variant, while CreateIconView gives the bare
            // icon.
            return Create(_oneRewardService.Tier);
        }

        public IOneRewardTierView CreateIconView()
        {
            return CreateInternal<OneRewardTierView>(_oneRewardService.Tier);
        }

        public IOneRewardTierView CreateIconViewWithBoostType(OneRewardBoostType boostType)
        {
            var oneRewardTierView = CreateInternal<OneRewardTierView>(_oneRewardService.Tier);
            // The boost type is applied after the tier, on the newly created icon view.
            oneRewardTierView.SetBoostType(boostType);
            return oneRewardTierView;
        }

        public IOneRewardTierView CreateIconViewByTier(OneRewardTier tier)
        {
            return CreateInternal<OneRewardTierView>(tier);
        }

        public IOneRewardTierView Create(OneRewardTier tier)
        {
            return CreateInternal<OneRewardTierWithTextView>(tier);
        }

        /// <summary>
        /// Shared by all creators: it builds a view of type T and applies the tier before returning
        /// it.
        /// </summary>
        internal IOneRewardTierView CreateInternal<T>(OneRewardTier tier) where T : IOneRewardTierView
        {
            var tierView = _uiFactory.Create<T>(true);
            tierView.SetTier(tier);

            return tierView;
        }
    }
}
