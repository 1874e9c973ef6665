/*
 * Looks up medal icon nodes in a loaded UI resource once at construction and hands them out on
 * request. The named icons are verified to exist, and puzzle tiers are collected from nodes
 * matching the tier_{0} pattern, starting at 1.
 */
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages.Views
{
    public class UserMedals : UiControl
    {
        private readonly AbstractNode _iconGoldComplete;
        private readonly AbstractNode _magnifyingGlassSilver;
        private readonly AbstractNode _magnifyingGlassGold;
        private readonly AbstractNode _magnifyingGlassBronze;
        private readonly AbstractNode[] _tiers;
        
        
        public UserMedals(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _iconGoldComplete = _rootNode.FindByIdAndVerify<AbstractNode>("icon_gold_complete");
            _magnifyingGlassSilver = _rootNode.FindByIdAndVerify<AbstractNode>("magnifying_glass_silver");
            _magnifyingGlassGold = _rootNode.FindByIdAndVerify<AbstractNode>("magnifying_glass_gold");
            _magnifyingGlassBronze = _rootNode.FindByIdAndVerify<AbstractNode>("magnifying_glass_bronze");

            // Stored zero-based even though the lookup starts counting at 1.
            _tiers = _rootNode.FindByIndexFormat<AbstractNode>("tier_{0}", 1).ToArray();
        }


        public AbstractNode GetBronze()
        {
            return _magnifyingGlassBronze;
        }


        public AbstractNode GetSilver()
        {
            return _magnifyingGlassSilver;
        }


        public AbstractNode GetGold()
        {
            return _magnifyingGlassGold;
        }


        public AbstractNode GetGoldComplete()
        {
            return _iconGoldComplete;
        }


        /// <summary>
        /// Tier numbers are one-based: GetPuzzle(1) returns the first tier found, at index 0. A
        /// value of 0, or one past the number of tiers found, throws an index error.
        /// </summary>
        public AbstractNode GetPuzzle(int tierNumber)
        {
            return _tiers[tierNumber - 1];
        }
    }
}
