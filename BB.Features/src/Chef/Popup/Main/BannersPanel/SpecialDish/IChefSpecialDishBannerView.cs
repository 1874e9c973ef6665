/*
 * View contract for a special dish banner. Write-only properties set the timer text, category text
 * and disabled or locked flags. Methods set the dish image and credit amounts and choose which mix
 * of credits, tier points and chest is shown.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.StyleUi.Common.Models;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal interface IChefSpecialDishBannerView : IContentView, IDisposableOwner
    {
        public event Action Clicked;
        public string TimerText { set; }

        bool Disabled { set; }
        bool Locked { set; }

        string CategoryText { set; }

        public void SetDish(SpecialDishModel specialDishModel, string imagePath);

        public void SetCredits(long amount);
        public void SetOldCredits(long oldCreditsValue);
        /// <summary>
        /// The chest style is optional for the two credits variants. It is required when tier
        /// points with the chest, or only the chest, are shown.
        /// </summary>
        public void ShowCreditsAndTierPoints(StyleUiModel chestStyleUi = null);
        public void ShowCredits(StyleUiModel chestStyleUi = null);
        public void ShowTierPointsAndChest(StyleUiModel chestStyleUi);
        public void ShowOnlyChest(StyleUiModel chestStyleUi);
        public void ToAnimationMode();
        public void ToStaticMode();
        public Task AnimateExtraDishRewardsAsync();
        void PlayStartAnimation();
    }
}
