/*
 * Banner component contract with three synchronous display calls: a first-time prompt, a
 * ready-to-cook state, or hidden.
 */
namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal interface IChefSpecialDishBannerCheckReadyComponent
    {
        public void ShowMakeFirstTime();
        public void ShowReadyToBeCooked();
        public void Hide();
    }
}
