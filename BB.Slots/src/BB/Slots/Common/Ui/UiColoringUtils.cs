/*
 * Applies the UI colour for an id to a colour-correction node. It sets the node's tint and colour
 * offset, then sets an effect built for vertex colour and colour offset. A null node is skipped.
 */
using Monosyne.Graphics.Effects;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui
{
    public static class UiColoringUtils
    {
        public static void AdjustNode(IColorDataProvider colorData, ColorCorrectionNode node, string colorNodeId)
        {
            if (node != null)
            {
                var uiColor = colorData.GetUiColor(colorNodeId);

                node.TransformModel.Color = uiColor.Color;
                node.ColorCorrectionModel.ColorOffset = uiColor.Offset;

                node.RenderStates.Effect =
                    node.RenderSupport.EffectFactory.CreateEffect(VertexColor.InterfaceMask | ColorOffset.InterfaceMask);
            }
        }
    }
}
