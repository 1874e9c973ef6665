/*
 * Declares the disposable collect component. It raises CollectClicked and exposes a GiftContainer.
 * Its collect-button show and hide and its fades are all awaitable.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal interface IChefTiersMapMidTierCollectGiftRewardComponent : IDisposable
    {
        event Action CollectClicked;
        
        ContainerNode GiftContainer { get; }
        
        Task ShowCollectButtonAsync();
        Task HideCollectButtonAsync();
        
        Task FadeInAsync();
        Task FadeOutAsync();
    }
}
