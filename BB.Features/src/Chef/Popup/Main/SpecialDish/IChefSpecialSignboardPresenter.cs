/*
 * Declares a disposable signboard presenter. It is initialized with a ControllerBase and a
 * ContainerNode, then shown or emptied like the component.
 */
using System;
using Monosyne.Scene.V3;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.SpecialDish
{
    internal interface IChefSpecialSignboardPresenter : IDisposable
    {
        void Initialize(ControllerBase controller, ContainerNode node);
        void Show();
        void Empty();
    }
}
