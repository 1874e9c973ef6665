/*
 * Declares a credits promo animation that is set up with the original credits as a long and
 * switches between animation and static modes.
 */
namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal interface IChefDishPromoCreditsAnimationComponent
    {
        void SetupOriginalReward(long creditsAmount);
        void AnimatePromo();
        void ToAnimationMode();
        void ToStaticMode();
    }
}
