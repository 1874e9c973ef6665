/*
 * Shows the character's progress on a bar from 0 to the model's maximum and exposes the character
 * node's current position. The widget view reads that position to scroll the map so it follows the
 * character.
 */
using BB.Assets;
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    internal class MilestoneProgressCharacterView : UiControl, IMilestoneProgressCharacterView
    {
        /// <summary>
        /// Read live from the node's transform each time, so it reflects wherever the layout has
        /// placed the character.
        /// </summary>
        public Vector2D CharacterPosition => _characterNode.TransformModel.Position;

        private readonly ProgressBarNode _characterProgressBar;
        private readonly AbstractNode _characterNode;

        public MilestoneProgressCharacterView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _characterProgressBar = rootNode.FindById<ProgressBarNode>("character_progress");
            _characterNode = rootNode.FindById("character");
        }

        public void SetProgress(ProgressModel progress)
        {
            _characterProgressBar.Numeric.SetValues(0, progress.Value, progress.Max);
        }
    }
}
