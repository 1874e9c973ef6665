/*
 * Readonly page of drawings. LastActiveDrawingNumber is stored as given and is not checked against
 * Drawings or against any drawing's OrderNumber.
 */
using BB.Features.Coloring.Common.Models.Drawing;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringPageModel
    {
        public readonly int OrderNumber;
        public readonly int LastActiveDrawingNumber;
        public readonly ColoringDrawingModel[] Drawings;

        public ColoringPageModel(int orderNumber, int lastActiveDrawingNumber, ColoringDrawingModel[] drawings)
        {
            OrderNumber = orderNumber;
            LastActiveDrawingNumber = lastActiveDrawingNumber;
            Drawings = drawings;
        }
    }
}
