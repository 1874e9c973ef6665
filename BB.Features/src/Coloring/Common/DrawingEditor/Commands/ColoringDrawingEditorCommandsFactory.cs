/*
 * Creates revertable commands for painting drawing areas and hands each command the shared painter
 * applier, data context and data updater. A single tap yields one draw command. Auto-paint builds
 * draw commands for the unpainted areas in model order, capped by the item balance, and wraps them
 * in one auto-paint command together with the popup view, overlay factory, delay, frame pulse and
 * view context. Both paths use the same internal builder and differ only in the isAutoPaint flag.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Commands {
    using BB.Controllers;
    using BB.Features.Coloring.Common.DrawingEditor.Common;
    using BB.Features.Coloring.Common.DrawingEditor.Views;
    using BB.Features.Coloring.Common.Drawing.Components;
    using BB.Features.Coloring.Common.Models.Drawing;
    using BB.Features.Coloring.Common.Models.Palette;
    using BB.Utils.RevertableCommands;
    using Monosyne;
    using System.Linq;

    internal class ColoringDrawingEditorCommandsFactory: IColoringDrawingEditorCommandsFactory {
        private readonly IColoringPainterApplier _coloringPainterApplier;
        private readonly IColoringDataContext _coloringDataContext;
        private readonly IColoringDataUpdater _coloringDataUpdater;
        private readonly IOverlayFactory _overlayFactory;

        public ColoringDrawingEditorCommandsFactory(IColoringPainterApplier coloringPainterApplier,
            IColoringDataContext coloringDataContext, IColoringDataUpdater coloringDataUpdater,
            IOverlayFactory overlayFactory) {
            _coloringPainterApplier = coloringPainterApplier;
            _coloringDataContext = coloringDataContext;
            _coloringDataUpdater = coloringDataUpdater;
            _overlayFactory = overlayFactory;
        }

        public IRevertableCommand CreateDrawAreaCommand(ColoringDrawingContext coloringDrawingContext, 
            IColoringDrawingAreaTouchComponent areaComponent, 
            ColoringPainterModelBase painter) {
            return CreateDrawAreaCommandInternal(coloringDrawingContext, areaComponent, painter, isAutoPaint: false);
        }        

        public IRevertableCommand CreateAutoPaintCommand(
            IColoringDrawingEditorPopupView drawingEditorPopupView,
            ColoringDrawingContext coloringDrawingContext,
            ColoringDrawingAreaModel[] areasModels,
            float delayMs,
            IFramePulse framePulse,
            IViewContext viewContext) {
            // Painted state is checked when the command is built, not when it runs. With five
            // models, two already painted and a balance of 2, for example, the first two unpainted
            // areas get commands and the third is skipped.
            var drawCommands = areasModels
               .Where(a => !coloringDrawingContext.DrawingView.GetDrawingAreaComponent(a.AreaId).IsPainted)
               .Select(a => CreateDrawAreaCommandInternal(coloringDrawingContext, coloringDrawingContext.DrawingView.GetDrawingAreaComponent(a.AreaId), a.Painter, isAutoPaint: true))
               .Take(_coloringDataContext.ColoringItemBalance)
                .ToArray();
            return new ColoringAutoPaintCommand(drawingEditorPopupView, _overlayFactory, drawCommands, delayMs, framePulse, viewContext);
        }

        private IRevertableCommand CreateDrawAreaCommandInternal(ColoringDrawingContext coloringDrawingContext,
            IColoringDrawingAreaTouchComponent areaComponent,
            ColoringPainterModelBase painter,
            bool isAutoPaint) {
            return new ColoringDrawAreaCommand(_coloringPainterApplier, _coloringDataContext, _coloringDataUpdater,
                coloringDrawingContext, areaComponent, painter, isAutoPaint);
        }
    }
}
