/*
 * Registers one basic promo provider for each of six room event types. Each call pairs a
 * RoomEventTypes value with the PromoType that the provider stamps on promos built from matching
 * events.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Promo;
using BB.Features.CityEvents.Models;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.RoundEvents.Common
{
    public class RegularPromosModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterBasicPromoProvider(RoomEventTypes.BetterLoot, PromoType.BetterLoot);
            builder.RegisterBasicPromoProvider(RoomEventTypes.DoubleReward, PromoType.DoubleReward);
            builder.RegisterBasicPromoProvider(RoomEventTypes.DaubToCollectBetterLoot,
                PromoType.DaubToCollectBetterLoot);
            builder.RegisterBasicPromoProvider(RoomEventTypes.MilestoneSettingsOverride,
                PromoType.MilestoneSettingsOverride);
            builder.RegisterBasicPromoProvider(RoomEventTypes.CardItemsSettings, PromoType.CardItemsSettings);
            builder.RegisterBasicPromoProvider(RoomEventTypes.BetterAmount, PromoType.BetterAmount);
        }
    }
}
