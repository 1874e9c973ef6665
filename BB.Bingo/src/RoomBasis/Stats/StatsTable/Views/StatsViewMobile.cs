/*
 * Mobile stats panel with the same events, chest handling and tooltip flow as the desktop panel,
 * but with a single slot that shows either the bingo counter or the player count. The isUserPlayed
 * flag picks the content. Bingo updates apply only when the user played and switch the slot to
 * bingo, while player updates apply only when the user did not and switch it to players. There is
 * no card text, so card counts are dropped. The round status node is found with FindById rather
 * than the verifying lookup used for the other nodes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Components;
using Monosyne.Renderers;
using PackageAttributes;
using Monosyne.Scene.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using BB.Utils;

namespace BB.Bingo.RoomBasis.Stats.StatsTable.Views
{
    [SceneResource("builtin/bingo/bingo_game", "status_mobile@.object")]
    sealed class StatsViewMobile : ContentView, IStatsView
    {
        /// <summary>
        /// Empty default handlers let the click callbacks raise these events without a null check.
        /// </summary>
        public event Action PatternsButtonClicked = () => { };

        public event Action InfoButtonClicked = () => { };

        private readonly AbstractButtonNode _winPatterns;

        private readonly AbstractTextRendererNode _chestMultText;

        private readonly AbstractTextRendererNode _playerText;
        private readonly AbstractTextRendererNode _playersNumberText;
        private readonly AbstractTextRendererNode _bingosNumberText;
        private readonly AbstractTextRendererNode _bingoText;

        private readonly IControlComponentHolder _bingoColor;
        private readonly IControlComponentHolder _infoButtonStates;
        private readonly IControlComponentHolder _bingosStates;
        private readonly IControlComponentHolder _chest;
        private readonly IControlComponentHolder _playerBingoStates;

        private readonly ContainerNode _patternsPlaceholder;
        private readonly ContainerNode _chestPlaceholder;
        private readonly ContainerNode _mergedCityTooltipPlaceholder;

        private readonly ControlNode _statusTextStates;
        /// <summary>
        /// Round status content goes under the status text node, which SetBingosLeft also switches
        /// to blink.
        /// </summary>
        public ContainerNode RoundStatusPlaceholder => _statusTextStates;
        public ContainerNode PatternsPlaceholder => _patternsPlaceholder;
        
        private IContentView _defaultChestView;
        
        public bool IsWinPatternsSupported => true;

        private IMergedCityTooltipView _mergedCityTooltipView;
        
        /// <summary>
        /// Node ids here must match the scene resource named in the attribute.
        /// </summary>
        public StatsViewMobile(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _statusTextStates = rootNode.FindById<ControlNode>("status_text_states");

            _winPatterns = rootNode.FindByIdAndVerify<AbstractButtonNode>("win_patterns");
            _bingosNumberText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_bingos_num");
            _bingoText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_bingo");
            _chestMultText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("chest_mult_text");
            _playerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("player_txt");
            _playersNumberText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_players_num");

            _chest = rootNode.FindByIdAndVerify<IControlComponentHolder>("chest");
            _playerBingoStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("player_bingo_states");
            _infoButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("i_btn_states");
            _bingoColor = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_color");
            _bingosStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingos_states");

            _mergedCityTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("merged_city_tooltip_ph");
            _chestPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("chest_ph");
            _patternsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("patterns_placeholder");

            var _infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("i_btn");
            _infoButton.Clicked += () =>
            {
                InfoButtonClicked();
            };
            
            _winPatterns.Clicked += () =>
            {
                PatternsButtonClicked();
            };
        }
        
        /// <summary>
        /// When the user played, the slot switches to bingo and shows the remaining count, blinking
        /// if withPuls is set; otherwise the counter is left untouched. The background follows
        /// shouldShowFewBingosLeftBackground in both cases.
        /// </summary>
        public void SetBingosLeft(int amount, bool withPuls, bool isUserPlayed, bool shouldShowFewBingosLeftBackground)
        {
            if (isUserPlayed)
            {
                SetPlayerBingoToBingoState();
                
                _bingosNumberText.SetText(amount.ToString());
                _bingoText.SetText(BB.Utils.Humanizer.ToQuantity(amount, "Bingo"));
                _bingosStates.ToState("bingo_left");
                if (withPuls)
                {
                    _statusTextStates.ToState("blink");
                }
            }

            if (shouldShowFewBingosLeftBackground)
            {
                _bingoColor.ToState("darken");
            }
            else
            {
                SetBingoColorOriginal();
            }
        }
        
        /// <summary>
        /// Example: players 5 with isUserPlayed false moves the slot to players and shows 5; with
        /// true nothing changes. cards is never shown on mobile.
        /// </summary>
        public void SetPlayersData(int players, int cards, bool isUserPlayed)
        {
            if (!isUserPlayed)
            {
                _playerBingoStates.ToState("players");
                _playersNumberText.SetText(players.ToString());
                _playerText.SetText(BB.Utils.Humanizer.ToQuantity(players, "Player"));
            }
        }

        /// <summary>
        /// Uses the same gating as SetBingosLeft, but the counter goes to the bingo state instead
        /// of bingo_left.
        /// </summary>
        public void SetBingos(int amount, bool isUserPlayed)
        {
            if (isUserPlayed)
            {
                SetPlayerBingoToBingoState();

                _bingosNumberText.SetText(amount.ToString());
                _bingoText.SetText(BB.Utils.Humanizer.ToQuantity(amount, "Bingo"));
                _bingosStates.ToState("bingo");
            }
        }

        /// <summary>
        /// Unlike the desktop Reset, this does not clear the bingo counter. Passing false to
        /// SetPlayersData forces the slot to the players state showing 0. The default chest returns
        /// only if SetDefaultView ran before.
        /// </summary>
        public void Reset()
        {
            SetChestMultiplayer(0);
            SetChestView(_defaultChestView);

            SetPlayersData(0, 0, false);
            SetBingoColorOriginal();
        }

        /// <summary>
        /// Null is ignored; otherwise the old chest is removed before the new one is added.
        /// </summary>
        public void SetChestView(IContentView chest)
        {
            if (chest != null)
            {
                _chestPlaceholder.RemoveAllChildren();
                _chestPlaceholder.AddWithScaling(chest);
            }
        }

        /// <summary>
        /// Remembers the default for Reset, registers it with AddOwnership, then shows it.
        /// </summary>
        public void SetDefaultView(IContentView defaultChest)
        {
            _defaultChestView = defaultChest;
            AddOwnership(defaultChest);
            
            SetChestView(defaultChest);
        }

        /// <summary>
        /// No method here enables the button again.
        /// </summary>
        public void DisableWinPatternsButton()
        {
            _winPatterns.Disabled = true; 
        }

        /// <summary>
        /// 0 gives dis, 1 gives enable, and any other value, for example 2, gives enable_mult with
        /// x2 as text.
        /// </summary>
        public void SetChestMultiplayer(int multiplayer)
        {
            switch (multiplayer)
            {
                case 0:
                    _chest.ToState("dis");
                break;
                case 1:
                    _chest.ToState("enable");
                break;
                default:
                    _chest.ToState("enable_mult");
                    _chestMultText.SetText($"x{multiplayer}");
                break;
            }
        }
        
        /// <summary>
        /// Must run before ShowMergedCityTooltipAsync, which calls straight into this field.
        /// </summary>
        public void SetMergedCityTooltipView(IMergedCityTooltipView tooltipView)
        {
            _mergedCityTooltipView = tooltipView;
            _mergedCityTooltipPlaceholder.AddChild(_mergedCityTooltipView);
        }

        public void ShowInfoButton()
        {
            _infoButtonStates.ToState("static");
        }

        public void HideInfoButton()
        {
            _infoButtonStates.ToState("hidden");
        }

        /// <summary>
        /// Throws a NullReferenceException if no tooltip view has been attached.
        /// </summary>
        public Task ShowMergedCityTooltipAsync(float durationInMs, CancellationToken token)
        {
            return _mergedCityTooltipView.ShowAsync(durationInMs, token);
        }

        /// <summary>
        /// Called by both bingo updates so the shared slot leaves the players state.
        /// </summary>
        private void SetPlayerBingoToBingoState()
        {
            _playerBingoStates.ToState("bingo");
        }

        /// <summary>
        /// Used by SetBingosLeft and Reset to undo the darken state.
        /// </summary>
        private void SetBingoColorOriginal()
        {
            _bingoColor.ToState("original");
        }
    }
}
