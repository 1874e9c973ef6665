/*
 * Readonly studio contents with pages, a separate bonus drawing and a tutorial flag.
 * LastActivePageNumber is stored as given and is not checked against Pages or against any page's
 * OrderNumber.
 */
using BB.Features.Coloring.Common.Models.Drawing;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringStudioModel
    {
        public readonly int LastActivePageNumber;
        public readonly ColoringPageModel[] Pages;
        public readonly ColoringDrawingModel BonusDrawing;
        public readonly bool ShouldShowTutorial;

        public ColoringStudioModel(int lastActivePageNumber, ColoringPageModel[] pages, ColoringDrawingModel bonusDrawing, bool shouldShowTutorial)
        {
            LastActivePageNumber = lastActivePageNumber;
            Pages = pages;
            BonusDrawing = bonusDrawing;
            ShouldShowTutorial = shouldShowTutorial;
        }
    }
}
