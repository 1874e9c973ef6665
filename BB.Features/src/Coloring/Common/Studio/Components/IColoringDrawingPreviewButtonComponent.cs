/*
 * Drawing button that also shows a drawing status and plays submission-mark and tick animations as
 * tasks.
 */
using System.Threading.Tasks;
using BB.Features.Coloring.Common.Models.Drawing;

namespace BB.Features.Coloring.Common.Studio.Components;

internal interface IColoringDrawingPreviewButtonComponent : IColoringDrawingButtonComponent, IColoringDrawingComponent
{
	void SetDrawingStatus(ColoringDrawingStatus status);

	Task MarkSubmittedAsync();

	Task PullTickAsync();
}
