/*
 * An exclusion that also lists its widget nodes as a read-only list.
 */
using System.Collections.Generic;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.MonosyneExt.Scene.Renderers
{
    public interface IWidgetsExclusion : IDedicatedRenderExclusion
    {
        IReadOnlyList<WidgetNode> Widgets { get; }
    }
}
