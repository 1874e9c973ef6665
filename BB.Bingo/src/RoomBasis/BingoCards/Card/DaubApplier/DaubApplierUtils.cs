/*
 * Fits a dauber view into the dauber size and tints it. When the content has a node with id "bg",
 * only that node takes the color and the view stays white; otherwise the whole view is tinted.
 */
using BB.Assets;
using BB.Features.Inventory.CustomDaubers.Views;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    public static class DaubApplierUtils
    {
        public static void ApplyColorToBackground(ICustomDauberView view, Color dauberColor, Size dauberSize)
        {
            view.Scale(dauberSize, StretchMode.BestFit);
            var bg = view.Content.FindById("bg");

            if (bg != null)
            {
                bg.TransformModel.Color = dauberColor;
                view.Color = Color.White;
            }
            else
            {
                view.Color = dauberColor;
            }
        }
    }
}
