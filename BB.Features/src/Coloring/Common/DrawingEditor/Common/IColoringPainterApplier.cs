/*
 * Applies painter models to drawing area components, picking resources by ColoringResourceType,
 * with both operations asynchronous and cancellable.
 */
using System.Threading.Tasks;
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Resources;

namespace BB.Features.Coloring.Common.DrawingEditor.Common;

internal interface IColoringPainterApplier
{
	/// <summary>
	/// Works on a single area and receives a refresher, so the owning view can be redrawn after the
	/// change.
	/// </summary>
	Task ApplyPainterOrClearAsync(IColoringDrawingAreaComponent areaComponent, ColoringPainterModelBase painterModel, IColoringDrawingRefresher drawingRefresher, ColoringResourceType resourceType, System.Threading.CancellationToken token);

	/// <summary>
	/// Applies an array of area models to a whole view. It is generic over the component type, so
	/// both plain and touch drawing views can be passed in.
	/// </summary>
	Task RefreshDrawingAsync<TAreaComponent>(IColoringDrawingView<TAreaComponent> drawingView, ColoringDrawingAreaModel[] areas, ColoringResourceType resourceType, System.Threading.CancellationToken token) where TAreaComponent : IColoringDrawingAreaComponent;
}
