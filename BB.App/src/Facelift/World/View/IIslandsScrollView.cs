/*
 * View contract for the scroll that holds island views. Islands can be added and removed, and
 * offset changes are reported as a float. The two Try methods read or apply an island/offset pair
 * and report success as a Boolean.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Facelift.World.View
{
    public interface IIslandsScrollView : IContentView, IDisposableOwner
    {
        event Action<Single> ScrollOffsetChanged;

        void AddIsland(IIslandView view);
        void RemoveIsland(IIslandView view);
        
        Boolean TryGetIslandOffset(out IIslandView view, out Single offset);
        Boolean TrySetIslandOffset(IIslandView view, Single offset);
    }
}
