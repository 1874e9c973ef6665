// Stand-in for the Monosyne game engine: the kind of pointer a widget reacts to when hovered.
namespace Monosyne.Input
{
    public enum PointerType
    {
        None,
        Mouse,
        Touch
    }
}
