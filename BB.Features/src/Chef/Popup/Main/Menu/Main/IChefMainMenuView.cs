/*
 * Declares the main menu as a menu view, content view and tutorial view. It raises two
 * int-carrying events and exposes the menu character. It sets category progress and reward text,
 * starts a light swipe over a DishModel array, and offers slide-in, static and extra-reward
 * animations.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal interface IChefMainMenuView : IChefMenuView, IContentView, IDisposableOwner, IChefMainMenuTutorialView
    {
        /// <summary>
        /// Both events carry an int, and IChefMainMenuDishView declares the same two events.
        /// </summary>
        event Action<int> InfoClicked;
        event Action<int> MissingIngredientIndicationShowed;
        
        IChefMenuCharacterComponent MenuCharacter { get; }

        /// <summary>
        /// Takes the completed count and the total count as separate ints.
        /// </summary>
        void SetCategoryProgress(int completed, int total);
        void StartLightSwipeAnimation(Chef.Domain.Models.DishModel[] dishes);
        void SlideIn();
        void ShowStatic();
        void Configure(string dishPath, string featuredDishPath, string secretDishPath);
        
        Task AnimateExtraDishRewardsAsync();
        
        void SetRewardText(bool isCompleted);
    }
}
