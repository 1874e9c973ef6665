/*
 * Kitchen page background that extends the tutorial highlight view with appliance, set and secret
 * category animations and switching into the kitchen.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Views;

namespace BB.Features.Chef.Popup.Kitchen.Background
{
    internal interface IChefKitchenPageBackgroundView : IChefMainPageBackgroundTutorialView
    {
        Task AnimateApplianceUpdateAsync(int orderId);

        void GoToKitchen(AppearanceEffect effect, ChefDishType mode = ChefDishType.Regular);
        void ShowAppliance(int orderId);
        void ShowSet(int setOrderId);
        Task PlaySecretCategoryUnlockAnimationAsync();
        /// <summary>
        /// Takes the previous and new set order ids to animate between them.
        /// </summary>
        void AnimateSwitchSets(int previousOrderId, int newOrderId);
    }
}
