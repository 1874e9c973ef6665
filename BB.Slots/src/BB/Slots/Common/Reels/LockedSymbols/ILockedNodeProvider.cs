/*
 * Returns a scene node for an int id.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.LockedSymbols
{
    public interface ILockedNodeProvider
    {
        AbstractNode ById(int id);
    }
}
