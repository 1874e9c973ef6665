/*
 * Drawing view over a set of area components. Areas can be enumerated or found by integer id. The
 * component type is covariant (out), so a view of touch components also counts as a view of plain
 * area components.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.DrawingEditor.Common;

namespace BB.Features.Coloring.Common.Drawing.Views;

internal interface IColoringDrawingView<out TAreaComponent> : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, IColoringDrawingRefresher where TAreaComponent : IColoringDrawingAreaComponent
{
	IEnumerable<TAreaComponent> GetDrawingAreaComponents();

	TAreaComponent GetDrawingAreaComponent(int areaId);
}

/// <summary>
/// Non-interactive drawing view: plain area components, no touch widgets.
/// </summary>
internal interface IColoringDrawingView : IColoringDrawingView<IColoringDrawingAreaComponent>
{
}
