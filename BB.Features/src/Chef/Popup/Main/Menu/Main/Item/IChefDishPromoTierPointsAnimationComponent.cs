/*
 * Declares a tier-points promo animation that switches between animation and static modes. Unlike
 * the credits version, it takes no setup amount.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal interface IChefDishPromoTierPointsAnimationComponent
    {
        void AnimatePromo();
        void ToAnimationMode();
        void ToStaticMode();
    }
}
