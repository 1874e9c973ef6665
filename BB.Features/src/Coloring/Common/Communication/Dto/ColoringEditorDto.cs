/*
 * Holds editor settings: a jagged grid of painter packs, plus undo and sync counters.
 */
namespace BB.Features.Coloring.Common.Communication.Dto
{
    internal class ColoringEditorDto
    {
        public ColoringPainterPackDto[][] palette;
        public int undoCount;
        public int numberOfAreasToSync;
        public int failedSyncCount;
    }
}
