/*
 * Shows a bingo cell's coin prize. The constructor caches the "coins_text" label once. Configure
 * writes the prize number into that label, and Show moves the root control to its "play" state.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    internal class FtueCellCoinComponent
    {
        private readonly IControlComponentHolder _rootNode;
        private readonly AbstractTextRendererNode _coinsTextNode;

        public FtueCellCoinComponent(ControlNode rootNode)
        {
            _rootNode = rootNode;
            _coinsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("coins_text");
        }

        public void Configure(int cellCoinsPrize)
        {
            _coinsTextNode.SetText(cellCoinsPrize.ToString());
        }

        public void Show()
        {
            _rootNode.ToState("play");
        }
    }
}
