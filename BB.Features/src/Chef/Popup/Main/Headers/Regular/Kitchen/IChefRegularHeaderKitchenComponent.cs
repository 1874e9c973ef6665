/*
 * Kitchen part of the regular chef header, which also acts as a header animator. It exposes its
 * content container and drives the category display. The display can be switched off and on, its
 * progress can be animated as cooked over total dishes, and a category can be marked completed,
 * locked or in progress. It also sets the special dish reward, special mode, last-category mode
 * and the timer text.
 */
namespace BB.Features.Chef.Popup.Main.Headers.Regular.Kitchen
{
    using System;
    using System.Threading.Tasks;
    using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
    using BB.Features.StyleUi.Common.Models;
    using Monosyne.Scene.V3;

    internal interface IChefRegularHeaderKitchenComponent : IChefRegularHeaderAnimator, IChefHeaderAnimator
    {
        ContainerNode Content { get; }
        Task SwitchCategoryOffAsync();
        Task SwitchCategoryOnAsync();
        Task UpdateCategoryProgressAnimatedAsync(int cookedDishesCount, int totalDishesCount);
        void SetCategoryCompleted(string categoryName, bool animated);
        void SetCategoryLocked(string categoryName);
        void SetCategoryInProgress(string name, int orderId, int cookedDishesCount, int totalDishesCount);
        void UpdateSpecialDishReward(StyleUiModel reward);
        void SetSpecial();
        void SetLastCategoryMode(bool lastCategory);
        void Show();
        void SetSpecialDishTimerText(TimeSpan timer);
    }
}
