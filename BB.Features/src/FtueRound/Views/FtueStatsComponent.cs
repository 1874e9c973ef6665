/*
 * Keeps the round's statistics labels up to date. SetBingosLeft writes one string to every
 * "bingos_text" node, and SetChestsCount triggers the "anim" state before writing the new chest
 * number.
 */
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    internal class FtueStatsComponent
    {
        private readonly IControlComponentHolder _chestNumberStates;
        private readonly AbstractTextRendererNode _chestNumberNode;
        private readonly IReadOnlyList<AbstractTextRendererNode> _roundBingosTextNodes;

        public FtueStatsComponent(AbstractNode rootNode)
        {
            _chestNumberStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("chest_number_anim");
            _chestNumberNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_chest_number");
            // Collects every node with this id, so several bingo counters on screen show the same
            // value.
            _roundBingosTextNodes = rootNode.FindAllById<AbstractTextRendererNode>("bingos_text");
        }

        public void SetBingosLeft(int bingosLeftCount)
        {
            var bingos = bingosLeftCount.ToString();
            _roundBingosTextNodes.ForEach(x => x.SetText(bingos));
        }

        public void SetChestsCount(int chestsCount)
        {
            _chestNumberStates.ToState("anim");
            _chestNumberNode.SetText(chestsCount.ToString());
        }
    }
}
