/*
 * Declares a binder that fills a content container, a countdown timer and a rewards component from
 * a PiggyInfoModel for a given promo id.
 */
using BB.Features.Models.Piggy;
using BB.Features.Utils;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Piggy.Common.Views
{
    public interface IPiggyPromoFieldsBinder
    {
        void BindFields(ContainerNode content, PiggyInfoModel data, int promoId, params ContainerNode[] exclusions);

        bool TryBindTimer(ContainerNode content, PiggyInfoModel data, int promoId, out Countdown timer);

        void BindRewards(IRewardsComponent rewardsComponent, PiggyInfoModel data, int promoId);
    }
}
