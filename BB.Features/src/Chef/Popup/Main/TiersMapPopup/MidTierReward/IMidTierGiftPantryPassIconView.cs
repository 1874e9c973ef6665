/*
 * Content view whose one action is an awaitable fly animation; it owns disposable resources and is
 * itself disposable.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal interface IMidTierGiftPantryPassIconView : IContentView, IDisposableOwner, IDisposable
    {
        Task StartFlyAnimationAsync();
    }
}
