/*
 * Disposable-owning content view with two placeholder container nodes, one for credits and one for
 * powerups, plus an icon chosen by OAuth type.
 */
using BB.Assets;
using BB.Features.Communication.Authentication;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.LoginRewards.Views
{
    public interface ILoginRewardsView : IContentView, IDisposableOwner
    {
        ContainerNode CreditsPlaceholder { get; }
        ContainerNode PowerupsPlaceholder { get; }

        void SetLoginTypeIcon(OAuthType oAuthType);
    }
}
