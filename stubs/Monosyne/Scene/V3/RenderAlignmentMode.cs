// Stand-in for the Monosyne game engine: how a container aligns what it renders (BB.App's Facelift world view centres its content). Nothing is drawn.
namespace Monosyne
{
    public enum RenderAlignmentMode
    {
        Center
    }
}
