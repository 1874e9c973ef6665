/*
 * Initializes the feature with a controller and a root container node.
 */
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc
{
    public interface INewFriendsCenterFeatureInitializer
    {
        void Initialize(ControllerBase controller, ContainerNode rootNode);
    }
}
