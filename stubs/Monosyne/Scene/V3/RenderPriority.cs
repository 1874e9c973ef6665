// Stand-in for the Monosyne game engine: the draw layer a node is created on (its draw order).
namespace Monosyne.Scene.V3
{
    public enum RenderPriority
    {
        Background,
        Content,
        Description
    }
}
