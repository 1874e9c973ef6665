/*
 * Defines three exclusion shapes for dedicated rendering and input: a single widget, all widgets
 * found under a node, and a node with no clickable widgets.
 */
using System.Collections.Generic;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.MonosyneExt.Scene.Renderers
{

    public class WidgetExclusion : IWidgetsExclusion
    {
        /// <summary>
        /// With exactly two arguments, C# overload rules pick this constructor over the one with
        /// optional parameters, which leaves IsRendered at its default of true.
        /// </summary>
        public WidgetExclusion(WidgetNode node, bool isClickable)
        {
            Widgets = new[] { node };
            Node = node;
            IsClickable = isClickable;
        }

        /// <summary>
        /// The friends gift tutorial's form: a widget that already shows above the fade (moved into
        /// a highlight view) lets its input through without being drawn again.
        /// </summary>
        public WidgetExclusion(WidgetNode node, bool isClickable = true, bool rendered = true) : this(node, isClickable)
        {
            IsRendered = rendered;
        }

        public IReadOnlyList<WidgetNode> Widgets { get; }
        public AbstractNode Node { get; }
        public bool IsClickable { get; set; }
        public bool IsRendered { get; } = true;
    }

    public class WidgetsFromRegularExclusion : IWidgetsExclusion
    {
        public WidgetsFromRegularExclusion(AbstractNode node, bool isClickable)
        {
            // The search for widgets under the node runs only here, in the constructor.
            Widgets = node.FindByType<WidgetNode>();
            Node = node;
            IsClickable = isClickable;
        }

        public IReadOnlyList<WidgetNode> Widgets { get; }
        public AbstractNode Node { get; }
        public bool IsClickable { get; set; }
    }

    public class RegularExclusion : IDedicatedRenderExclusion
    {
        public RegularExclusion(AbstractNode node)
        {
            Node = node;
        }

        public AbstractNode Node { get; }
        /// <summary>
        /// Fixed at false; unlike the widget exclusions, this value cannot be switched.
        /// </summary>
        public bool IsClickable => false;
    }
}
