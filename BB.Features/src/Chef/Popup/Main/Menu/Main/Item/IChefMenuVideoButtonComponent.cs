/*
 * Declares a video button component whose only member is a Clicked event.
 */
using System;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal interface IChefMenuVideoButtonComponent
    {
        event Action Clicked;
    }
}
