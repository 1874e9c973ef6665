using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Animations;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Map.Views
{
    /// <summary>
    /// Scroll area for the map that can jump straight to an offset.
    /// </summary>
    public class MapScrollAreaNode : ScrollAreaNode
    {
        public MapScrollAreaNode(Game game, Size contentSize, int capacity = 0)
            : base(game, contentSize, capacity)
        {
        }

        /// <summary>
        /// Immediately sets content at the specified offset, cancelling any scroll in progress
        /// </summary>
        public void EnforceContentOffset(float offset)
        {
            // Both scroll behaviours are cancelled first so neither one moves the content again
            // after the position is set.
            ScrollBehaviour.Cancel();
            ScrollToBehaviour.Cancel();
            // The content moves up by the offset, so offset 200 puts the content at y = -200 and
            // shows the part 200 units below its top.
            ContentView.TransformModel.Position = new Vector2D(0, -offset);
        }
    }
}
