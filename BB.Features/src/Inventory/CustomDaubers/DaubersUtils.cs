/*
 * Tints a dauber view. The color goes to the content's child with id "bg" when that child is a
 * scene node; otherwise it tints the whole content through its transform model.
 */
using BB.Assets;
using Monosyne.Components;

    namespace BB.Features.Inventory.CustomDaubers
    {
        public static class DaubersUtils
        {
            public static void SetBackgroundColor(IContentView dauberView, Monosyne.Color dauberColor)
            {
                if (dauberView.Content.FindById("bg") is Monosyne.Scene.V3.AbstractNode backgroundNode)
                {
                    backgroundNode.TransformModel.Color = dauberColor;
                }
                else
                {
                    dauberView.Content.TransformModel.Color = dauberColor;
                }
            }
        }
    }
