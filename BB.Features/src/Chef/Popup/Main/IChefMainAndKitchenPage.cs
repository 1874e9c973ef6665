/*
 * Chef page that exposes both its main page and kitchen page parts.
 */
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Kitchen;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main
{
    internal interface IChefMainAndKitchenPage : IChefPage
    {
        IChefMainPage MainPage { get; }
        IChefKitchenPage KitchenPage { get; }
    }
}
