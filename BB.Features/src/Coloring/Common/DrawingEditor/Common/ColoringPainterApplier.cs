/*
 * Puts painters onto drawing areas and refreshes the drawing. A null painter clears an area, and a
 * color painter is drawn at once. A pattern painter first loads a remote pattern view, from a path
 * resolved by pack, type, key and resource type, and then draws it. ApplyPainterOrClearAsync
 * updates one area and refreshes once. RefreshDrawingAsync clears every area, repaints from the
 * given models with all pattern loads running together, and refreshes once at the end. On
 * cancellation, both methods skip the refresh.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Core;
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using XLog;

namespace BB.Features.Coloring.Common.DrawingEditor.Common
{
    internal class ColoringPainterApplier : IColoringPainterApplier
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("ColoringPainterApplier");
        
        private readonly IColoringPathResolver _coloringPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public ColoringPainterApplier(IColoringPathResolver coloringPathResolver, ICreateResourceCommand createResourceCommand)
        {
            _coloringPathResolver = coloringPathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public async Task ApplyPainterOrClearAsync(IColoringDrawingAreaComponent areaComponent, ColoringPainterModelBase painterModel, 
            IColoringDrawingRefresher drawingRefresher, ColoringResourceType resourceType, System.Threading.CancellationToken token)
        {
            await SetPainterOrClearAsync(areaComponent, painterModel, resourceType, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            // The refresh happens only after the area's painter is set. If cancelled, the area may
            // hold its new state without the drawing being refreshed.
            drawingRefresher.Refresh();
        }

        public async Task RefreshDrawingAsync<TAreaComponent>(IColoringDrawingView<TAreaComponent> drawingView, ColoringDrawingAreaModel[] areas, 
            ColoringResourceType resourceType, System.Threading.CancellationToken token)
            where TAreaComponent : IColoringDrawingAreaComponent
        {
            // Every area is cleared first, so any area missing from the given models ends up
            // blank.
            drawingView.GetDrawingAreaComponents().ForEach(a => a.ClearDrawing());
            
            // All areas are set concurrently, and each model is matched to its component by
            // AreaId.
            await Task.WhenAll(areas.Select(a => SetPainterOrClearAsync(drawingView.GetDrawingAreaComponent(a.AreaId), a.Painter, resourceType, token)));

            if (token.IsCancellationRequested)
            {
                return;
            }
            
            drawingView.Refresh();
        }

        private Task SetPainterOrClearAsync(IColoringDrawingAreaComponent areaComponent, ColoringPainterModelBase painterModel, ColoringResourceType resourceType, System.Threading.CancellationToken token)
        {
            switch (painterModel)
            {
                // A null painter clears the area; ColoringDrawAreaCommand relies on this to undo
                // painting an area that was unpainted.
                case null:
                    areaComponent.ClearDrawing();
                    return Task.CompletedTask;
                case ColoringPainterColorModel colorModel:
                    areaComponent.DrawColor(colorModel);
                    return Task.CompletedTask;
                case ColoringPainterPatternModel patternModel:
                    return ApplyPatternAsync(areaComponent, patternModel, resourceType, token);
                default:
                    // Any painter subclass other than color or pattern throws here.
                    throw new ArgumentOutOfRangeException(nameof(painterModel), painterModel, null);
            }
        }

        private async Task ApplyPatternAsync(IColoringDrawingAreaComponent areaComponent, ColoringPainterPatternModel patternModel, ColoringResourceType resourceType, System.Threading.CancellationToken token)
        {
            var packPainterViewEither = 
                await CreatePackPainterViewAsync(patternModel.PackKey, patternModel.Type, patternModel.PainterKey, resourceType, token);

            // When the pattern view is not created, the area is left as it was, which after
            // RefreshDrawingAsync means it stays cleared. Only an error is logged.
            if (packPainterViewEither.IsCancelled)
            {
                Log.Error($"Pattern view is not created. (pack={patternModel.PackKey},type={patternModel.Type:G},key={patternModel.PainterKey})");
                return;
            }

            areaComponent.DrawPattern(patternModel, packPainterViewEither.Result);
        }

        private Task<OperationResult<RemoteResourceContentView>> CreatePackPainterViewAsync(string packName, ColoringPainterType painterType, 
            string painterKey, ColoringResourceType resourceType, System.Threading.CancellationToken token)
        {
            var paintViewPath = _coloringPathResolver.ResolvePackPainterViewPath(packName, painterType, painterKey, resourceType);
            
            // The resource is created from the resolved path with the default download settings,
            // and the same token is passed on.
            return _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(paintViewPath, DownloadSettings.Default, token);
        }
    }
}
