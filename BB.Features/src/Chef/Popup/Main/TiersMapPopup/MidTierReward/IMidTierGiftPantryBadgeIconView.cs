/*
 * Content view with awaitable show and hide calls that also owns and disposes its own resources.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal interface IMidTierGiftPantryBadgeIconView : IContentView, IDisposableOwner, IDisposable
    {
        Task ShowAsync();

        Task HideAsync();
    }
}
