/*
 * Adds and removes hidden, invisible text nodes with a given id on a cell button, for locating
 * cells in development builds. Both methods carry Conditional DEV_BUILD, so calls to them,
 * including their argument evaluation, are removed unless that symbol is defined where they are
 * called.
 */
using System.Diagnostics;
using BB.Bingo.Room.Common.Mods;
using BB.MonosyneExt;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell
{
    public static class CardCellViewExtensions
    {
        [Conditional("DEV_BUILD")]
        public static void AddFeatureUiLocatorTestNode(this ICardCellView view, string nodeId, string text = null)
        {
            var textRenderer = new TextRendererNode(view.Button.Game, new TextLineRenderer())
            {
                Id = nodeId,
                Visible = false,
                Hidden = true
            };

            textRenderer.SetText(text);

            view.Button.AddChild(textRenderer);
        }

        [Conditional("DEV_BUILD")]
        public static void RemoveFeatureUiLocatorTestNode(this ICardCellView view, string nodeId)
        {
            view.Button.RemoveChild(view.Button.FindById(nodeId));
        }
    }
}
