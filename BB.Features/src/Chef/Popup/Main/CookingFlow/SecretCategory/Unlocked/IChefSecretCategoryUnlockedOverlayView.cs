/*
 * Secret category unlocked overlay. Configure toggles sharing and ClaimClicked carries a boolean.
 * Unlike the category completed overlay, its show and hide steps take cancellation tokens.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Unlocked
{
    internal interface IChefSecretCategoryUnlockedOverlayView : IContentView, IDisposableOwner
    {
        event Action<bool> ClaimClicked;

        void Configure(bool enableSharing);

        Task ShowAsync(CancellationToken token);
        Task HideAsync(CancellationToken token);
    }
}
