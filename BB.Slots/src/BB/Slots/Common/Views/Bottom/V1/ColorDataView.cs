/*
 * Loads a hidden colour data scene and indexes its colour-correction nodes by id, so UI colours
 * can be looked up by name. GetUiColor returns the tint and offset of the node with that id, or
 * UiColor.White when there is none. When nodes share an id, the last one found wins.
 */
using System.Collections.Generic;
using BB.Slots.Common.Ui;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Bottom.V1
{
    [SlotResource(SlotPackages.Main, "color_data.object")]
    public class ColorDataView : SlotViewBase, IColorDataView
    {
        private readonly Dictionary<string, ColorCorrectionNode> _cache = new Dictionary<string, ColorCorrectionNode>(20);

        public ColorDataView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            // The scene only holds colour values, so it is not shown.
            root.Visible = false;

            var nodes = root.FindByType<ColorCorrectionNode>();

            foreach (var node in nodes)
            {
                _cache[node.Id] = node;
            }
        }

        public UiColor GetUiColor(string containerId)
        {
            // An id not present gets white, as when no colour data is loaded.
            if (!_cache.TryGetValue(containerId, out var node))
            {
                return UiColor.White;
            }

            // Builds a new UiColor from the node's current tint and offset on every call.
            return new UiColor(node.TransformModel.Color, node.ColorCorrectionModel.ColorOffset);
        }
    }
}
