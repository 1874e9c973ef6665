/*
 * Interactive drawing view whose area components are touch components. It passes the clicked
 * component to AreaClicked handlers, can untouch all areas, and receives an area node from its
 * caller.
 */
using System;
using BB.Assets;
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.DrawingEditor.Common;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.Drawing.Views;

internal interface IColoringDrawingTouchView : IColoringDrawingView<IColoringDrawingAreaTouchComponent>, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, IColoringDrawingRefresher
{
	event Action<IColoringDrawingAreaTouchComponent> AreaClicked;

	void UntouchAreas();

	void SetAreaNode(AbstractNode areaNode);
}
