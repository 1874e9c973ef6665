/*
 * Paints a single drawing area with one painter as an undoable step. ExecuteAsync first records
 * the area's painted flag, painter and auto-paint flag. If the area was unpainted, it spends one
 * coloring item and adds one to the painted-area count. It then applies the new painter and
 * refreshes the drawing. RevertAsync uses the recorded state: it refunds the item and count under
 * the same condition and reapplies the old painter. ExecuteAsync must therefore run before
 * RevertAsync on the same instance.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Coloring.Common.DrawingEditor.Common;
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Resources;
using BB.Utils.RevertableCommands;

namespace BB.Features.Coloring.Common.DrawingEditor.Commands
{
    internal class ColoringDrawAreaCommand : IRevertableCommand
    {
        private const int ColoringItemsWeight = 1;
        private const int AreasWeight = 1;

        private readonly IColoringPainterApplier _coloringPainterApplier;
        private readonly IColoringDataContext _coloringDataContext;
        private readonly IColoringDataUpdater _coloringDataUpdater;
        private readonly ColoringDrawingContext _coloringDrawingContext;
        private readonly IColoringDrawingAreaTouchComponent _areaComponent;
        private readonly ColoringPainterModelBase _painter;
        private readonly bool _isAutoPaint;

        /// <summary>
        /// This snapshot is written by ExecuteAsync and read only by RevertAsync.
        /// </summary>
        private bool _wasPainted;
        private ColoringPainterModelBase _previousPainter;
        private bool _wasAutoPainted;

        public ColoringDrawAreaCommand(IColoringPainterApplier coloringPainterApplier,
            IColoringDataContext coloringDataContext,
            IColoringDataUpdater coloringDataUpdater,
            ColoringDrawingContext coloringDrawingContext,
            IColoringDrawingAreaTouchComponent areaComponent,
            ColoringPainterModelBase painter,
            bool isAutoPaint)
        {
            _coloringPainterApplier = coloringPainterApplier;
            _coloringDataContext = coloringDataContext;
            _coloringDataUpdater = coloringDataUpdater;
            _coloringDrawingContext = coloringDrawingContext;
            _areaComponent = areaComponent;
            _painter = painter;
            _isAutoPaint = isAutoPaint;
        }

        public Task ExecuteAsync(System.Threading.CancellationToken cancellationToken)
        {
            _wasPainted = _areaComponent.IsPainted;
            _previousPainter = _areaComponent.Painter;
            _wasAutoPainted = _areaComponent.IsAutoPainted;
            
            // Repainting an area that is already painted costs nothing, so only an unpainted area
            // needs a positive balance. For example, a balance of 0 passes for a painted area and
            // throws for an unpainted one. The throw comes after the snapshot is taken but before
            // any state changes.
            if (!_wasPainted && _coloringDataContext.ColoringItemBalance <= 0)
            {
                throw new InvalidOperationException("Area should be painted or coloring item balance should be more than 0.");
            }

            if (!_wasPainted)
            {
                // For example, a balance of 3 becomes 2 and AreasPainted goes from 5 to 6. A
                // repaint leaves both values unchanged.
                _coloringDataUpdater.UpdateColoringItemBalance(_coloringDataContext.ColoringItemBalance - 1);
                _coloringDrawingContext.AreasPainted.Value += 1;
            }

            // The flag is set before the painter is applied, so it reflects this command even if
            // applying the painter is cancelled.
            _areaComponent.IsAutoPainted = _isAutoPaint;

            return _coloringPainterApplier.ApplyPainterOrClearAsync(_areaComponent, _painter,
                _coloringDrawingContext.DrawingView, ColoringResourceType.Default, cancellationToken);
        }

        public Task RevertAsync(System.Threading.CancellationToken cancellationToken)
        {
            if (!_wasPainted)
            {
                // This mirrors ExecuteAsync, so a balance of 2 goes back to 3 and AreasPainted
                // from 6 to 5. It adjusts the current balance rather than restoring a saved value,
                // so balance changes made in between are kept.
                _coloringDataUpdater.UpdateColoringItemBalance(_coloringDataContext.ColoringItemBalance + 1);
                _coloringDrawingContext.AreasPainted.Value -= 1;
            }

            _areaComponent.IsAutoPainted = _wasAutoPainted;

            // If the area was unpainted before, _previousPainter is null, and the applier clears
            // the area.
            return _coloringPainterApplier.ApplyPainterOrClearAsync(_areaComponent,
                _previousPainter, _coloringDrawingContext.DrawingView, ColoringResourceType.Default, cancellationToken);
        }
    }
}
