/*
 * Readonly editor counters plus the palette. The three counts are stored as given, with no check
 * that keeps them non-negative or ties them to one another.
 */
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringEditorModel
    {
        public readonly int UndoCount;
        public readonly int NumberOfAreasToSync;
        public readonly int FailedSyncCount;
        public readonly ColoringPaletteModel Palette;

        public ColoringEditorModel(int undoCount, int numberOfAreasToSync, int failedSyncCount, ColoringPaletteModel palette)
        {
            UndoCount = undoCount;
            NumberOfAreasToSync = numberOfAreasToSync;
            FailedSyncCount = failedSyncCount;
            Palette = palette;
        }
    }
}
