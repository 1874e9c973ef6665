/*
 * Draws reel symbols each frame by posing their animation actions at a stored time. Symbols are
 * sorted with the injected comparer. For each one whose node and action have the required types,
 * the action is begun, stepped by the info's UpdateTime at its TimeScale, the node drawn, and the
 * action ended. Deinitializing skips disposed nodes.
 */
using System.Collections.Generic;
using BB.Features.Reels.Render;
using Monosyne.Actions.Interval;
using Monosyne.Graphics;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
  public class AnimSymbolRenderNode : AbstractSymbolRenderNode<AnimSymbolInfo>
  {
    private readonly IComparer<AnimSymbolInfo> _comparer;

    public AnimSymbolRenderNode(Monosyne.Game game, Monosyne.Vector2D symbolSize, IComparer<AnimSymbolInfo> comparer)
      : base(game, symbolSize)
    {
      _comparer = comparer;
    }

    protected override void DrawSymbols(Monosyne.GameTime time, RenderContext renderContext)
    {
      // Sorting in place each frame sets the draw order, so later entries are drawn after earlier
      // ones.
      DrawableSymbols.Sort(_comparer);
      var count = DrawableSymbols.Count;
      for (var i = 0; i < count; i++)
      {
        var info = DrawableSymbols[i];
        if ((info.Symbol is AbstractNode symbol) && (info.Action is AbstractIntervalAction action))
        {
          action.Begin();
          action.TimeScale = info.TimeScale;
          action.Step(info.UpdateTime);

          DrawSymbol(symbol, info.Position, time, renderContext);

          action.End();
        }
      }
    }

    protected override void DeinitializeSymbol(AnimSymbolInfo info)
    {
      if ((info.Symbol is AbstractNode node) && !node.IsDisposed)
      {
        node.Deinitialize();
      }
    }
  }
}
