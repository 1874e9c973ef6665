/*
 * Readonly game-level values for one coloring, shared by several result bundles. EndDateTime is
 * nullable, so readers must handle a missing end, and its DateTimeKind is whatever the caller
 * supplied.
 */
using System;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringGameDataModel
    {
        public readonly int ThemeId;
        public readonly int ColoringId;
        public readonly int ColoringItemsBalance;
        public readonly ColoringProgressModel Progress;
        public readonly DateTime? EndDateTime;

        public ColoringGameDataModel(int themeId, int coloringId, int coloringItemsBalance, ColoringProgressModel progress, DateTime? endDateTime)
        {
            ThemeId = themeId;
            ColoringId = coloringId;
            ColoringItemsBalance = coloringItemsBalance;
            Progress = progress;
            EndDateTime = endDateTime;
        }
    }
}
