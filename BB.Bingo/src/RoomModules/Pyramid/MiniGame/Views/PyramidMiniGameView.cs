/*
 * Builds the pyramid mini-game screen from its scene tree. The constructor finds named child nodes
 * once, wraps them in component objects and indexes every floor's tiles. Callers then get
 * per-floor and per-tile access plus the reward flight targets. The character node's
 * "characterReachedFloor" event is relayed as CharacterReachedFloor, next to the character
 * component's own intro handler on the same node. Show and hide complete at once, with no
 * animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    class PyramidMiniGameView : BingoMiniGameViewBase, IPyramidMiniGameView
    {
        /// <summary>
        /// Maps floor index to tile index to tile, both zero-based. It is filled once in the
        /// constructor and never changed, so an unknown index throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, IPyramidTileComponent>> _tiles;
        private readonly AbstractNode _rewardsTarget;
        private readonly ContainerNode _rewardContainer;

        public event Action CharacterReachedFloor = () => { };

        public PyramidMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager): base(rootNode, contentManager)
        {
            var character = rootNode.FindById<ControlNode>("character");
            character.AddEventHandler("characterReachedFloor", (e) => CharacterReachedFloor.Invoke());

            Character = new PyramidCharacterComponent(character);
            JackpotWinComponent = new PyramidJackpotWinComponent(rootNode.FindById<ControlNode>("win_animation"));
            JackpotIncrementComponent = new PyramidJackpotIncrementComponent(rootNode.FindById<ControlNode>("jackpot_increment"));
            StartButtonComponent = new PyramidButtonWithTimerComponent(rootNode.FindById<ControlNode>("play_btn"));
            InfoPanelComponent = new PyramidInfoPanelComponent(rootNode.FindById<ControlNode>("infopanel"));

            _rewardsTarget = rootNode.FindById<AbstractNode>("rewards_hole");
            _rewardContainer = rootNode.FindById<ContainerNode>("reward_container");

            _tiles = GetTiles(rootNode);
        }

        public IPyramidJackpotWinComponent JackpotWinComponent { get; }
        public IPyramidJackpotIncrementComponent JackpotIncrementComponent { get; }
        public IPyramidCharacterComponent Character { get; }
        public IPyramidButtonWithTimerComponent StartButtonComponent { get; }
        public IPyramidInfoPanelComponent InfoPanelComponent { get; }

        public override Task ShowAnimatedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task HideAnimatedAsync()
        {
            return Task.CompletedTask;
        }

        public void SetFloorDisabled(int floorIndex)
        {
            // Disables the back of every tile on the floor; tiles whose arrow was highlighted keep
            // their content state.
            _tiles[floorIndex].ForEach(tile => tile.Value.SetDisabledBack());
        }

        public void SetFloorActive(int floorIndex)
        {
            _tiles[floorIndex].ForEach(tile => tile.Value.SetActiveBack());
        }

        public IPyramidTileComponent GetTile(int floorIndex, int tileIndex)
        {
            return _tiles[floorIndex][tileIndex];
        }

        public IReadOnlyList<IPyramidTileComponent> GetFloorTiles(int floorIndex)
        {
            // Copies the floor's tiles into a new list in the dictionary's enumeration order.
            return _tiles[floorIndex].Select(s => s.Value).ToList(_tiles[floorIndex].Count);
        }

        /// <summary>
        /// Read on each access from the rewards_hole node's world transform.
        /// </summary>
        public Vector2D RewardTargetPosition => _rewardsTarget.TransformModel.WorldTransform.Position;
        public ContainerNode RewardContainer => _rewardContainer;

        private Dictionary<int, Dictionary<int, IPyramidTileComponent>> GetTiles(ContainerNode rootNode)
        {
            var tiles = new Dictionary<int, Dictionary<int, IPyramidTileComponent>>();
            // Scene ids are one-based and dictionary keys are zero-based, so node "floor_1"
            // becomes key 0 and its "item_3" becomes tile key 2.
            var floors = rootNode.FindByIndexFormat<ContainerNode>("floor_{0}", 1).ToArray();

            for (var i = 0; i < floors.Length; i++)
            {
                var floorTiles = floors[i].FindByIndexFormat<ControlNode>("item_{0}", 1).ToArray();
                var tilesDictionary = new Dictionary<int, IPyramidTileComponent>();

                for (var j = 0; j < floorTiles.Length; j++)
                {
                    // Each tile node gets its own PyramidTileComponent, which looks up its
                    // content, back and arrow children once at that point.
                    tilesDictionary[j] = new PyramidTileComponent(floorTiles[j]);
                }
                tiles[i] = tilesDictionary;
            }

            return tiles;
        }
    }
}
