/*
 * Kitchen header for regular dishes. It exposes its content node and sets a category as in
 * progress, completed or locked. It also shows the special dish reward and timer, and animates the
 * change from main to kitchen.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Headers.Regular
{
    internal interface IChefRegularHeaderKitchenComponent : IChefRegularHeaderAnimator
    {
        ContainerNode Content { get; }
        Task SwitchCategoryOffAsync();
        Task SwitchCategoryOnAsync();
        /// <summary>
        /// Takes the cooked and total dish counts for the progress display.
        /// </summary>
        Task UpdateCategoryProgressAnimatedAsync(int cookedDishesCount, int totalDishesCount);
        void SetCategoryCompleted(string categoryName, bool animated);
        void SetCategoryLocked(string categoryName);
        void SetCategoryInProgress(string name, int orderId, int cookedDishesCount, int totalDishesCount);
        void UpdateSpecialDishReward(StyleUi.Common.Models.StyleUiModel reward);
        void SetSpecial();
        void SetLastCategoryMode(bool lastCategory);
        void Show();
        void SetSpecialDishTimerText(System.TimeSpan timer);
        Task HideMainAndShowKitchenAsync();
    }
}
