/*
 * Places a remote-resource image node inside the "special_avatar_ph" placeholder at construction
 * and later points it at a logo path. The node copies the placeholder's bounding rect and uses
 * exact stretching, so the image takes the placeholder's area.
 */
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.SpecialDish.Logo
{
    internal class ChefSpecialDishLogoComponent : IChefSpecialDishLogoComponent
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _logoRemoteResourceNode;
        private readonly IRemoteResourceLoader _loader;

        public ChefSpecialDishLogoComponent(ContainerNode rootNode, IRemoteResourceLoader loader)
        {
            _loader = loader;
            var logoRemoteResourcePlaceholderNode = rootNode.FindByIdAndVerify<ContainerNode>("special_avatar_ph");
            _logoRemoteResourceNode = CreateRemoteResourceNodeAndAddTo(logoRemoteResourcePlaceholderNode);
        }

        public void Initialize(string logoImagePath)
        {
            // Assigning Path is the only way this class chooses what the node shows, and a later
            // call replaces the earlier path.
            _logoRemoteResourceNode.Path = logoImagePath;
        }

        private RemoteResourceNode<RemoteResourceContentView> CreateRemoteResourceNodeAndAddTo(ContainerNode placeholder)
        {
            var remote = new RemoteResourceNode<RemoteResourceContentView>(placeholder.Game, _loader, true);

            remote.BoundingRect = placeholder.BoundingRect;
            remote.StretchMode = StretchMode.Exact;

            placeholder.AddChild(remote);

            return remote;
        }
    }
}
