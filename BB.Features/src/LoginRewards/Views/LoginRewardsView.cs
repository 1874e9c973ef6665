/*
 * Main login rewards popup view. It finds the icon state holder and the credits and powerups
 * placeholder nodes in the loaded scene, and switches the icon to match the user's sign-in type.
 */
using BB.Assets;
using BB.Features.Communication.Authentication;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.LoginRewards.Views
{
    internal class LoginRewardsView : UiControl, ILoginRewardsView
    {
        private readonly IControlComponentHolder _iconStates;

        public LoginRewardsView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon");
            // The controller passes these two nodes to the credits and powerups animators as their
            // targets.
            CreditsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("credits_placeholder");
            PowerupsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("powerups_placeholder");
        }

        public ContainerNode CreditsPlaceholder { get; }
        public ContainerNode PowerupsPlaceholder { get; }

        public void SetLoginTypeIcon(OAuthType oAuthType)
        {
            switch (oAuthType)
            {
                // Facebook and FacebookLimited share the fb icon. Any OAuth type without a case
                // leaves the icon in its current state.
                case OAuthType.Facebook:
                case OAuthType.FacebookLimited:
                    _iconStates.ToState("fb");
                    break;
                case OAuthType.OneConnect:
                    _iconStates.ToState("oc");
                    break;
                case OAuthType.Apple:
                    _iconStates.ToState("apple");
                    break;
            }
        }
    }
}
