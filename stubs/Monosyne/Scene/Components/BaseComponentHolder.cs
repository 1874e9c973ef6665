// Stand-in for the Monosyne game engine: what every node with components offers, its frame pulse.
namespace Monosyne.Scene.Components
{
    public interface IBaseComponentHolder
    {
        IFramePulse FramePulse { get; }
    }
}
