/*
 * Recolours one sub-layer of a model but keeps that layer's current alpha, so only the red, green
 * and blue of the given colour apply.
 */
using System;
using Monosyne;
using Monosyne.Models;

namespace BB.MonosyneExt
{
    public static class SubLayersModelExtensions
    {
        public static void SetSubLayerColor(this SubLayersModel model, Int32 layerIndex, Color color)
        {
            var currentAlpha = model.GetColor(layerIndex).A;
            model.SetColor(layerIndex, new Color(color.R, color.G, color.B, currentAlpha));
        }
    }
}
