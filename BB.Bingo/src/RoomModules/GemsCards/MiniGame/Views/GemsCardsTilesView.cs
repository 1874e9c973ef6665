/*
 * Manages the grid of scratch tiles in the GemsCards mini game. Tile buttons are found as tile_0,
 * tile_1, … and each click scratches its tile by index. The first scratch hides the push arrow,
 * which is shown at construction. SetRewards puts one reward view into each tile in index order,
 * and later highlight calls read from those views. RevealAll clicks the remaining enabled tiles
 * one after another under a looping reveal sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public class GemsCardsTilesView : UiControl, IGemsCardsTilesView
    {
        private const string TileIdFormat = "tile_{0}";
        /// <summary>
        /// Gap between automatic clicks; with four tiles left, they are clicked about 0, 100, 200
        /// and 300 ms after the start.
        /// </summary>
        private const int RevealAllDelayMs = 100;

        private readonly IControlComponentHolder _pushArrow;
        private readonly IBingoSoundPlayer _soundPlayer;
        /// <summary>
        /// Set by the first scratch, so the push arrow is hidden only once.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// Once reveal-all starts, scratches stop starting their own looping scratch sound, since
        /// the reveal sound is already playing.
        /// </summary>
        private bool _revealAllTriggerred;
        private IReadOnlyList<IGemsCardsMinigameRewardView> _rewardsViews;

        public GemsCardsTilesView(ContainerNode rootNode, IHierarchicContentManager contentManager, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
            : base(rootNode, contentManager)
        {

            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.GemsCards);
            TilesButtons = _rootNode.FindByIndexFormat<AbstractButtonNode>(TileIdFormat, 0).ToList();
            for (var i = 0; i < TilesButtons.Count; i++)
            {
                var tileIndex = i;
                // The loop index is copied first, so each handler keeps its own tile index instead
                // of sharing the loop variable.
                TilesButtons[i].Clicked += () => Scratch(tileIndex);
            }

            _pushArrow = _rootNode.FindById<IControlComponentHolder>("push_arrow");
            _pushArrow.ToState("show");
        }

        public IReadOnlyList<AbstractButtonNode> TilesButtons { get; }

        public void SetCardNumber(int cardNumber)
        {
            // Every node with id "tile" gets the state for this card number.
            var tiles = _rootNode.FindAllById<IControlComponentHolder>("tile");
            foreach(var tile in tiles)
                tile.ToState($"card_{cardNumber}");
        }

        public void SetRewards(IReadOnlyList<IGemsCardsMinigameRewardView> rewardsViews)
        {
            _rewardsViews = rewardsViews;
            for (var i = 0; i < rewardsViews.Count; i++)
            {
                // Reward i goes into tile_i; a missing tile node raises ArgumentNullException
                // naming the id it looked for.
                AbstractNode ph = _rootNode.FindById<ContainerNode>(string.Format(TileIdFormat, i));
                if(ph == null)
                    throw new ArgumentNullException("node " + string.Format(TileIdFormat, i));
                
                ph.FindById<ContainerNode>("reward_ph").AddWithScaling(rewardsViews[i]);
            }
            
        }

        public async void RevealAll()
        {
            _revealAllTriggerred = true;
            _soundPlayer.PlaySound("sound_click");
            _soundPlayer.PlaySound("sound_reveal_all", loop: true);
            // Collects the buttons that are enabled right now; despite its name, the list holds
            // the tiles to be revealed.
            var disabledButtons = TilesButtons.Where(b => !b.Disabled).ToList();
            // All of them are disabled before any automatic click, so the player cannot click them
            // during the staggered sequence.
            foreach (var button in disabledButtons)
                button.Disabled = true;
            
            var framePulse = Content.GetFramePulse();
            foreach (var button in disabledButtons)
            {
                // Each button is enabled again just before its own programmatic click.
                button.Disabled = false;
                button.DoClick();
                await GameTimer.Wait(RevealAllDelayMs, framePulse);
            }
        }

        public AbstractAction GetTileHighlightAction(int tileIndex)
        {
            var node = _rootNode.FindById<IControlComponentHolder>(string.Format(TileIdFormat, tileIndex));
            // Needs SetRewards to have run with a view for this index, and also puts that reward
            // view into its match state.
            _rewardsViews[tileIndex].TriggerMatchState();
            return node.ChangeStateAndWait("match");
        }

        private void Scratch(int tileIndex)
        {
            lock (_pushArrow)
            {
                if (!_dirty)
                {
                    _dirty = true;
                    _pushArrow.ToState("hide");
                }
            }

            // During reveal-all, scratches started by its clicks play no scratch sound of their
            // own.
            if (!_revealAllTriggerred)
            {
                _soundPlayer.PlaySound("sound_scratch", loop: true);
            }
            var node = _rootNode.FindById<IControlComponentHolder>(string.Format(TileIdFormat, tileIndex));
            node.ToState("scratch");
        }
    }
}
