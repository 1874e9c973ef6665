/*
 * Drives one scratch card's play field: tile buttons found by the indexed ids tile_0, tile_1 and
 * so on, a reward view inside each tile, a reveal-all button and a hint arrow. SetTiles has to run
 * before SetData, because SetData writes into the reward views that SetTiles stores, and
 * SetSoundsView has to run before any click, since both click handlers play sounds through it. A
 * tile click reveals only a still-closed tile and raises TileRevealed. The reveal-all button
 * raises RevealAllClicked, and RevealAllTilesAsync opens the remaining closed tiles one by one.
 * PlayWinItemsAsync animates the tiles of a win and then resets their reward views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using BB.Assets;
using BB.Features.ScratchCards.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsSubGameMiniGameView : ContentViewBase, IScratchCardsSubGameMiniGameView
    {
        private readonly IControlComponentHolder _rootControl;
        private readonly ButtonNode[] _tileButtons;
        private readonly ContainerNode[] _rewardContainers;
        private readonly IScratchCardsTileRewardView[] _tileRewards;
        private readonly IControlComponentHolder _pushArrow;
        private readonly ButtonNode _revealButton;

        /// <summary>
        /// Pause before each tile in a non-flash reveal-all run; it stays 0 until ConfigureView is
        /// called.
        /// </summary>
        private int _revealDelayMs;
        private IScratchCardsSoundsView _soundsView;
        private int _cardNumber;

        public event Action RevealAllClicked = () => { };
        public event Action TileRevealed = () => { };

        public ScratchCardsSubGameMiniGameView(ContainerNode container)
        {
            Content = container;
            _rootControl = container.FindById<IControlComponentHolder>("game_cont");

            _revealButton = container.FindById<ButtonNode>("btn_reveal_all");
            _revealButton.Clicked += OnRevealAllClicked;

            LootTableContainer = container.FindById<ContainerNode>("loot_paytable_ph");
            _tileButtons = container.FindByIndexFormat<ButtonNode>("tile_{0}").ToArray();
            _rewardContainers = new ContainerNode[_tileButtons.Length];
            _tileRewards = new IScratchCardsTileRewardView[_tileButtons.Length];

            FlashToggleComponent = new ScratchCardsSubGameMiniGameToggleComponent(container);

            for (int i = 0; i < _tileButtons.Length; i++)
            {
                // Copies the loop counter so each click handler captures its own tile index; a for
                // loop shares one variable, so capturing i directly would pass the final value to
                // every handler.
                int index = i;
                ButtonNode button = _tileButtons[i];
                button.Clicked += () => OnTileButtonClicked(index);

                // Reward placeholders line up by index with the tile buttons, so SetTiles puts
                // tiles[i] into tile i.
                _rewardContainers[index] = button.FindById<ContainerNode>("reward_ph");
            }

            _pushArrow = container.FindById<IControlComponentHolder>("push_arrow");
            // The arrow animates from the start and is hidden by the first tile click or
            // reveal-all click.
            _pushArrow.ToState("anim");
        }

        public override ContainerNode Content { get; }

        public ContainerNode LootTableContainer { get; }

        public IScratchCardsSubGameMiniGameToggleComponent FlashToggleComponent { get; }

        public void SetData(ScratchCardsSpendModel model)
        {
            _cardNumber = model.CardIndex;

            // Each tile model is routed by its own Index, not by its list position, so the models
            // may come in any order, but every index must lie within the tile count.
            foreach (ScratchCardsCardEntityModel tile in model.CardTiles)
            {
                _tileRewards[tile.Index].SetData(tile, model.CardIndex);
            }
        }

        public void ConfigureView(int revealDelayMs)
        {
            _revealDelayMs = revealDelayMs;
        }

        public void SetSoundsView(IScratchCardsSoundsView soundsView)
        {
            _soundsView = soundsView;
            Content.AddChild(_soundsView);
        }

        /// <summary>
        /// tiles must hold at least as many views as there are tile buttons; any extra entries are
        /// ignored.
        /// </summary>
        public void SetTiles(IReadOnlyList<IScratchCardsTileRewardView> tiles)
        {
            for (int i = 0; i < _rewardContainers.Length; i++)
            {
                ContainerNode container = _rewardContainers[i];
                IScratchCardsTileRewardView view = tiles[i];

                container.AddWithScaling(view, StretchMode.ToFit);
                _tileRewards[i] = view;
            }
        }

        public void Show()
        {
            _rootControl.ToState("show");
        }

        public void DisableRevealButton()
        {
            _revealButton.Disabled = true;
            FlashToggleComponent.DisableToggle();
        }

        public async Task PlayWinItemsAsync(ScratchCardsSummaryItemModel model)
        {
            // Tiles animate one after another: each waits for both its button's match state and
            // its reward's match animation before the next starts. A sound plays per tile, so a
            // three-tile win plays three sounds.
            foreach (ScratchCardsCardEntityModel tile in model.Entities)
            {
                PlayWinSound(model);

                Task tileScaleTask = _tileButtons[tile.Index].ToStateAsync("match");
                Task tilePlayMatchTask = _tileRewards[tile.Index].PlayMatchAsync();

                await Task.WhenAll(tileScaleTask, tilePlayMatchTask);
            }

            // Resets happen only after every tile of the win has finished animating.
            foreach (ScratchCardsCardEntityModel tile in model.Entities)
            {
                _tileRewards[tile.Index].Reset();
            }
        }

        private void PlayWinSound(ScratchCardsSummaryItemModel model)
        {
            switch (model.WinType)
            {
                case ScratchCardsWinType.SuperItemWin:
                case ScratchCardsWinType.SuperItemBigWin:
                    _soundsView.PlayBigWinSound(_cardNumber, model.Entities.Count);
                    break;

                case ScratchCardsWinType.ProgressiveWin:
                    _soundsView.PlayProgressiveWinSound();
                    break;

                case ScratchCardsWinType.ItemWin:
                    _soundsView.PlayItemWinSound();
                    break;

                case ScratchCardsWinType.GemWin:
                    _soundsView.PlayGemWinSound();
                    break;

                default:
                    _soundsView.PlayWinSound();
                    break;
            }
        }

        /// <summary>
        /// Flash mode jumps straight to the static scratched state; otherwise the scratch animation
        /// runs. Callers don't await this, so the animations overlap with whatever runs next.
        /// </summary>
        private async void RevealTile(int index, bool isFlashScratch = false)
        {
            ButtonNode button = _tileButtons[index];

            if (isFlashScratch)
            {
                button.ToState("scratch_static");
            }
            else
            {
                await button.ToStateAsync("scratch");
            }
        }

        /// <summary>
        /// A tile counts as closed while its state machine has the up state active. Once scratched
        /// it leaves up, so repeated clicks on it do nothing.
        /// </summary>
        private bool IsClosedTile(int index)
        {
            ButtonNode tile = _tileButtons[index];
            AbstractState upState = tile.StateMachine.FindStateById("up");
            return tile.StateMachine.GetActiveStates().Contains(upState);
        }

        public async Task RevealAllTilesAsync(CancellationToken cancellationToken)
        {
            for (int i = 0; i < _tileButtons.Length; i++)
            {
                if (IsClosedTile(i))
                {
                    // Flash mode is read per tile, so switching it during a run changes how the
                    // remaining tiles open. Example: with a 200 ms delay and three closed tiles,
                    // the last one starts about 600 ms after the call.
                    if (!FlashToggleComponent.IsFlashScratch)
                    {
                        await MonosyneTimer.WaitSafeAsync(_revealDelayMs, _rootControl.FramePulse, cancellationToken);

                        // After cancellation the remaining closed tiles stay unrevealed.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    RevealTile(i, FlashToggleComponent.IsFlashScratch);
                }
            }
        }

        private void OnRevealAllClicked()
        {
            _pushArrow.ToState("hide");
            _soundsView.PlayRevealAllSound();
            RevealAllClicked();
        }

        private void OnTileButtonClicked(int index)
        {
            if (IsClosedTile(index))
            {
                RevealTile(index);
                _soundsView.PlayScratchSound();
                _pushArrow.ToState("hide");
                TileRevealed();
            }
        }
    }
}
