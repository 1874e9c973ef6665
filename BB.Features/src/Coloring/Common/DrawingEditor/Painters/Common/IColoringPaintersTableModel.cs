/*
 * Data model for the painters table, holding an array of painter view models.
 */
using Monosyne.MVC;
using BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Common;

internal interface IColoringPaintersTableModel : IDataModel
{
	ColoringPainterViewModelBase[] PainterViewModels { get; }
}
