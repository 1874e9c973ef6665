/*
 * Carries the game link action parsed from a scene deep link, which is handled at normal priority.
 */
using BB.Features.DeepLinks.Common;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.DeepLinks.Scenes
{
    public class SceneInfo : DeepLinkInfoBase
    {
        public GameLinkAction GameLinkAction;
        public override DeepLinkHandlingPriority HandlingPriority => DeepLinkHandlingPriority.Normal;
    }
}
