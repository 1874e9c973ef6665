/*
 * Declares a disposable presenter over a ContainerNode. It is set up from a DishModel, can hide
 * the switcher and reports whether multiple cooking is on.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher
{
    internal interface IChefMultipleCookSwitcherPresenter : IChefPresenter<ContainerNode>, IDisposable
    {
        bool IsMultipleCookTurnOn { get; }

        void Setup(DishModel dish);

        void Hide();
    }
}
