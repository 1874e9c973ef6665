/*
 * Registers the tiers map page, its controller and its data request command with the container. It
 * also registers the tiers map popup with its controller, views, mid-tier gift parts and tier
 * level-up handler. Load takes a ContainerBuilder and performs registrations only.
 */
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.TiersMapPopup;
using BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward;
using BB.Features.Chef.Popup.Main.TiersMapPopup.TierLevelUp;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.TiersMap.Composition
{
    internal class ChefTiersMapPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<ChefTiersMapPageController>();
            // Views are registered ExternallyOwned, which leaves their disposal to whoever creates
            // them; ChefTiersMapPageController, for instance, disposes its page in OnDispose.
            builder.Register<IChefTiersMapPage, ChefTiersMapPage>().ExternallyOwned();

            // ChefTiersMapPageController awaits this command in OnStart to fetch the
            // ChefTiersMapModel.
            builder.Register<IRequestChefGetTiersMapCommand, RequestChefGetTiersMapCommand>();

            builder.Register<IChefPopupUiFactory, ChefPopupUiFactory>();

            builder.Register<ChefTiersMapPopupTierBenefitView>().ExternallyOwned();
            builder.Register<IChefTiersMapMidTierGiftTooltip, ChefTiersMapMidTierGiftTooltip>().ExternallyOwned();
            builder.Register<IChefTiersMapMidTierCollectGiftRewardComponent, ChefTiersMapMidTierCollectGiftRewardComponent>().ExternallyOwned();
            builder.Register<IFlyPantryPassBadgeAnimator, FlyPantryPassBadgeAnimator>().ExternallyOwned();
            builder.Register<IMidTierGiftPantryPassIconView, MidTierGiftPantryPassIconView>().ExternallyOwned();
            builder.Register<IMidTierGiftPantryBadgeIconView, MidTierGiftPantryBadgeIconView>().ExternallyOwned();
            // Unlike the views around them, the two reward handlers carry no ExternallyOwned mark.
            builder.Register<IMidTierCollectRewardHandler, MidTierCollectRewardHandler>();
            builder.Register<ITierLevelUpRewardHandler, TierLevelUpRewardHandler>();

            // The page controller creates this popup controller once the tiers map data has
            // loaded.
            builder.RegisterController<ChefTiersMapPopupController>();
            builder.Register<IChefTiersMapPopup, ChefTiersMapPopup>().ExternallyOwned();
            builder.Register<ChefTiersMapPopupUserAvatarView>().ExternallyOwned();
            builder.Register<ChefTiersMapPopupContentItemView>().ExternallyOwned();
            builder.Register<ChefTiersMapPopupTierItemView>().ExternallyOwned();
            builder.Register<IChefTiersMapMidTierGiftsComponent, ChefTiersMapMidTierGiftsComponent>().ExternallyOwned();
            builder.Register<IChefTiersMapMidTierGiftView, ChefTiersMapMidTierGiftView>().ExternallyOwned();
            builder.Register<IChefMidTierGiftCollectRewardAnimator, ChefMidTierGiftCollectRewardAnimator>().ExternallyOwned();
        }
    }
}
