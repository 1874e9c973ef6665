/*
 * Holds the dice board's tiles keyed by their Index and drives the board's reward-area animation
 * states. Tiles are registered one by one through AddTile and later looked up by index or by
 * smallest and largest index, so lookups work only after the tiles are added. The three show and
 * hide methods all switch the same "replace_animation" state holder: ShowStatic jumps straight to
 * a state, while the other two return awaitable tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class BoardView : UiControl, IBoardView
    {
        /// <summary>
        /// Keyed by ITileComponent.Index; indexes need not be contiguous, for example tiles 3, 5
        /// and 9.
        /// </summary>
        private readonly IDictionary<int, ITileComponent> _tiles = new Dictionary<int, ITileComponent>();

        private readonly IControlComponentHolder _replaceAnimationStates;

        public BoardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            RewardFlyTargetNode = rootNode.FindById<AbstractNode>("rewards_ph");
            ThrowableContainerNode = rootNode.FindById<ContainerNode>("dice_ph");

            _replaceAnimationStates = rootNode.FindById<IControlComponentHolder>("replace_animation");
        }
        
        public ContainerNode ThrowableContainerNode { get; }
        public AbstractNode RewardFlyTargetNode { get; }

        /// <summary>
        /// Returns the tile with the smallest key, so 3 for tiles 3, 5 and 9; Min throws
        /// InvalidOperationException when no tile has been added.
        /// </summary>
        public ITileComponent GetFirstTile()
        {
            return _tiles[_tiles.Keys.Min()];
        }

        /// <summary>
        /// Returns the tile with the largest key, so 9 for tiles 3, 5 and 9; an empty board throws
        /// the same way as GetFirstTile.
        /// </summary>
        public ITileComponent GetLastTile()
        {
            return _tiles[_tiles.Keys.Max()];
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if a tile with the same Index is already
        /// registered.
        /// </summary>
        public void AddTile(ITileComponent tile)
        {
            _tiles.Add(tile.Index, tile);
        }

        #region Implementation of IBoardView

        public void ShowStatic()
        {
            _replaceAnimationStates.ToState("show_static");
        }

        public virtual Task PlayCompleteAnimationAsync()
        {
            return _replaceAnimationStates.ToStateAsync("hide_rewards");
        }

        public Task PlayAppearAnimationAsync()
        {
            return _replaceAnimationStates.ToStateAsync("show_rewards");
        }
        /// <summary>
        /// Throws KeyNotFoundException for an index that was never added;
        /// DiceMinigameViewBase.UpdateMeeplePosition goes through this lookup.
        /// </summary>
        public ITileComponent GetTile(int index)
        {
            return _tiles[index];
        }

        #endregion
    }
}
