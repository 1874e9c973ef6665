/*
 * Maps zero-based model indices to the one-based ids of tutorial scene nodes, for example ball
 * index 0 to ball1 and cell index 4 to btn5. Each node is looked up under the given root with
 * FindByIdAndVerify.
 */
namespace BB.Features.FtueRound.Views
{
    using System;
    using System.Collections.Generic;
    using BB.MonosyneExt;
    using Monosyne.Scene.V3;

    internal class FtueTutorialNodeUtils
    {
        public static AbstractNode FindBallNodeByIndex(AbstractNode rootNode, int index)
            => FindNodeByIndex(rootNode, () => $"ball{index + 1}");

        public static AbstractNode FindCardNodeByIndex(AbstractNode rootNode, int index)
            => FindNodeByIndex(rootNode, () => $"card{index + 1}");
        
        public static AbstractNode FindCellNodeByIndex(AbstractNode rootNode, int index)
            => FindNodeByIndex(rootNode, () => $"btn{index + 1}");

        /// <summary>
        /// Yields four nodes lazily: the cell button and its flying_coins_, flying_chest_ and
        /// flying_exp_ nodes. Each one is looked up only when enumeration reaches it.
        /// </summary>
        public static IEnumerable<AbstractNode> FindCellPartsByIndex(AbstractNode rootNode, int index)
        {
            yield return FindCellNodeByIndex(rootNode, index);
            yield return FindNodeByIndex(rootNode, () => $"flying_coins_{index + 1}");
            yield return FindNodeByIndex(rootNode, () => $"flying_chest_{index + 1}");
            yield return FindNodeByIndex(rootNode, () => $"flying_exp_{index + 1}");
        }

        private static AbstractNode FindNodeByIndex(AbstractNode rootNode, Func<string> nodeIdLookup)
            => rootNode.FindByIdAndVerify<AbstractNode>(nodeIdLookup());
    }   
}
