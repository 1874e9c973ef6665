/*
 * Looks up the "overlay_ph" container under the root node once, at construction, fails
 * verification if it is absent, and exposes it through Container.
 */
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public class OverlayComponent : IOverlayComponent
    {
        public ContainerNode Container => _animationPh;
        
        private readonly ContainerNode _animationPh;

        public OverlayComponent(ContainerNode rootNode)
        {
            _animationPh = rootNode.FindById<ContainerNode>("overlay_ph")
                                   .VerifyElementNotNull("overlay_ph");
        }
    }
}
