/*
 * Declares the dish view as its owner sees it. It raises separate events for clicks on the cook
 * button in its enabled and disabled states, and renders a ChefDishComponentViewModel. It also
 * combines the cooking-flow animator, the tutorial view and IDisposable, so the owner must dispose
 * it.
 */
using System;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Features.Chef.Popup.Main.Dish.Description;
using BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.Menu.Main.Item;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefDishComponent : IChefDishCookingFlowAnimator, IChefDishTutorialView, IDisposable
    {
        event Action CookClicked;
        event Action DisabledCookClicked;

        /// <summary>
        /// Returns the interface type, so the fly-progress view path can be set in a chained call
        /// right after creation.
        /// </summary>
        IChefDishComponent WithFlyProgressView(string path);

        void ShowDish(ChefDishComponentViewModel viewModel);

        /// <summary>
        /// Locks/Unlocks User Events. Stop any event propagation
        /// </summary>
        void BlockUserEvents(bool locked);

        /// <summary>
        /// Turn on or off lightning mode.
        /// </summary>
        void ToggleLightningMode(bool enabled);
    }
}
