/*
 * Content view for the secret category unlock animation, played as one awaitable call.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.UnlockAnimation
{
    internal interface IChefSecretCategoryUnlockAnimationView : IContentView, IDisposableOwner
    {
        Task PlayAsync();
    }
}
