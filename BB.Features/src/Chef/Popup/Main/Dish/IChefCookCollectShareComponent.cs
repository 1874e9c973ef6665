/*
 * Cook, collect and share component contract built on its tutorial view interface. It adds a
 * continue event carrying a boolean and three synchronous setters: one for whether the collect
 * button is enabled, and two for a checkbox's checked state and visibility.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.TiersButton;
using BB.Features.Models.Rewards;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefCookCollectShareComponent : IChefCookCollectShareTutorialView
    {
        event Action<bool> ContinueButtonClicked;

        void SetCollectButtonState(bool enabled);
        void SetCheckBoxState(bool isChecked);
        void SetCheckBoxVisibility(bool isVisible);
    }
}
