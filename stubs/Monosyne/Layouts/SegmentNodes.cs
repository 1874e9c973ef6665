// Stand-in for the Monosyne game engine: the segment layout group nodes (rows, wrapping rows) and the nine-patch scroll bar.
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace Monosyne.Layouts.Segments
{
    public class HorizontalLayoutGroupNode : LinearLayoutGroupNode
    {
        public HorizontalLayoutGroupNode(Game game, int sortingLayer = 0) : base(game, null, null, sortingLayer)
        {
        }
    }


    /// <summary>A row that wraps.</summary>
    public class HFlowLayoutGroupNode : LayoutGroupNode
    {
        public HFlowLayoutGroupNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    public class NinePatchScrollBarNode : SpriteScrollBarNode
    {
        public NinePatchScrollBarNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }
}
