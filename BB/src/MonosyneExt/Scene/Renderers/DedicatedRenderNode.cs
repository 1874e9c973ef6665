/*
 * Keeps a list of exclusion nodes that are drawn a second time after the container's own content,
 * and passes the widget-based ones to an events filter added to this node. AddExclusions,
 * RemoveExclusions and ClearExclusions update the draw list and the filter's list together so the
 * two stay in step.
 */
using System.Collections.Generic;
using System.Linq;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Graphics.Effects;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.MonosyneExt.Scene.Renderers
{

    public class DedicatedRenderNode : ContainerNode
    {
        private readonly DedicatedEventsFilter _filter;
        private readonly List<IDedicatedRenderExclusion> _exclusions;

        public DedicatedRenderNode(Game game) : base(game)
        {
            _filter = new DedicatedEventsFilter();
            // The filter is registered once here; its Exclusions list is the state the methods
            // below change.
            EventFilters.Add(_filter);
            _exclusions = new List<IDedicatedRenderExclusion>();
        }

        /// <summary>
        /// Only widget exclusions reach the filter; every exclusion is redrawn on top.
        /// </summary>
        public void AddExclusions(params IDedicatedRenderExclusion[] exclusions)
        {
            _exclusions.AddRange(exclusions);
            _filter.Exclusions.AddRange(exclusions.OfType<IWidgetsExclusion>());
        }

        public void RemoveExclusions(params IDedicatedRenderExclusion[] exclusions)
        {
            foreach (var exclusion in exclusions)
            {
                // List.Remove drops only the first match, so an exclusion added twice must be
                // removed twice.
                _exclusions.Remove(exclusion);
                if (exclusion is IWidgetsExclusion widgetsExclusion)
                    _filter.Exclusions.Remove(widgetsExclusion);
            }
        }

        public void ClearExclusions()
        {
            _exclusions.Clear();
            _filter.Exclusions.Clear();
        }

        /// <summary>
        /// Exclusion nodes are drawn again after the content so they stay on top of overlays such
        /// as a fade.
        /// </summary>
        public override void Draw(RenderContext renderContext)
        {
            base.Draw(renderContext);

            foreach (var exclusion in _exclusions)
            {
                // A widget exclusion marked as not rendered is skipped here but stays in the
                // filter, so its input still passes.
                if (exclusion is WidgetExclusion { IsRendered: false })
                    continue;
                exclusion.Node.Draw(renderContext);
            }
        }
    }
}
