/*
 * Runs one drawing sync on behalf of a controller. The ColoringDrawingEditorSyncStatus is wrapped
 * in an IOperationResult, force is passed per call, and the processor itself must be disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Coloring.Common.DrawingEditor.Common;

internal interface IColoringDrawingEditorSyncProcessor : IDisposable
{
	Task<IOperationResult<ColoringDrawingEditorSyncStatus>> ProcessAsync(ControllerBase controller, int coloringId, int drawingId, bool force, IViewContext viewContext, CancellationToken cancellationToken);
}
