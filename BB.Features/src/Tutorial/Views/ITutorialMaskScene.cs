/*
 * A tutorial content view that exposes its mask texture node.
 */
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Features.Tutorial.Views
{
    public interface ITutorialMaskScene : IContentView
    {
        MaskTextureNode Mask { get; }
    }
}
