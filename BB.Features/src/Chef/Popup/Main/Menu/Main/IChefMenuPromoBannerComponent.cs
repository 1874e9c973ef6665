/*
 * Declares a menu promo banner that shows a hot deal, shows an extra dish reward as an int
 * percent, or hides.
 */
namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal interface IChefMenuPromoBannerComponent
    {
        void ShowHotDeal();
        void ShowExtraDishReward(int extraDishRewardPercent);
        void Hide();
    }
}
