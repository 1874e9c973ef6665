/*
 * Desktop stats panel bound to a scene resource. It shows bingo, player and card counts, a chest
 * with its multiplier, an info button and a win patterns button, and forwards clicks of both
 * buttons through its events. Every scene node is looked up once in the constructor. The chest
 * slot shows whatever SetChestView last received, and Reset falls back to the view given to
 * SetDefaultView. The merged city tooltip is optional but must be attached before it is shown, and
 * the isUserPlayed flags are accepted but not used here.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using PackageAttributes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using XLog;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using BB.Utils;

namespace BB.Bingo.RoomBasis.Stats.StatsTable.Views
{
    [SceneResource("builtin/bingo/bingo_game", "status_notmobile.object")]
    sealed class StatsView : ContentView, IStatsView
    {
        /// <summary>
        /// Both events start with an empty handler, so the button callbacks can raise them without
        /// a null check even when nobody has subscribed.
        /// </summary>
        public event Action PatternsButtonClicked = () => { };

        public event Action InfoButtonClicked = () => { };

        private readonly AbstractButtonNode _winPatterns;
        
        private readonly AbstractTextRendererNode _playersNumberText;
        private readonly AbstractTextRendererNode _playerText;
        private readonly AbstractTextRendererNode _cardsNumberText;
        private readonly AbstractTextRendererNode _chestMultText;
        private readonly AbstractTextRendererNode _cardsText;
        private readonly AbstractTextRendererNode _bingoText;
        private readonly AbstractTextRendererNode _bingosNumberText;

        private readonly IControlComponentHolder _bingosStates;
        private readonly IControlComponentHolder _chest;
        private readonly IControlComponentHolder _infoButtonStates;
        private readonly IControlComponentHolder _bingoColor;

        private readonly ContainerNode _patternsPlaceholder;
        private readonly ContainerNode _chestPlaceholder;
        private readonly ContainerNode _mergedCityTooltipPlaceholder;

        private readonly ControlNode _bingosTextStates;
        /// <summary>
        /// Round status content is placed under the bingos text state node, the same node that
        /// SetBingosLeft switches to blink.
        /// </summary>
        public ContainerNode RoundStatusPlaceholder => _bingosTextStates;
        public ContainerNode PatternsPlaceholder => _patternsPlaceholder;
        
        private IContentView _defaultChestView;
        
        public bool IsWinPatternsSupported => true;
        
        
        private IMergedCityTooltipView _mergedCityTooltipView;

        /// <summary>
        /// Each node id used here must exist in the scene resource named in the attribute.
        /// </summary>
        public StatsView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _winPatterns = rootNode.FindByIdAndVerify<AbstractButtonNode>("win_patterns");
            
            _cardsNumberText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_cards_num");
            _cardsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("cards_txt");
            _playersNumberText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_players_num");
            _playerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("player_txt");
            _bingosNumberText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_bingos_num");
            _chestMultText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("chest_mult_text");
            _bingoText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_bingo");

            _infoButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("i_btn_states");
            _bingoColor = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_color");
            _bingosStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingos_states");
            _chest = rootNode.FindByIdAndVerify<IControlComponentHolder>("chest");

            _patternsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("patterns_placeholder");
            _chestPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("chest_ph");
            _mergedCityTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("merged_city_tooltip_ph");

            _bingosTextStates = rootNode.FindByIdAndVerify<ControlNode>("bingos_text_states");
            
            // The info button is only needed to subscribe; its visibility is changed later through
            // the i_btn_states holder.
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
        /// Switches the counter to the bingo_left state. withPuls can only move the text to blink,
        /// and the background is darkened when few bingos are left and restored to original
        /// otherwise.
        /// </summary>
        public void SetBingosLeft(int amount, bool withPuls, bool isUserPlayed, bool shouldShowFewBingosLeftBackground)
        {
            _bingosNumberText.SetText(amount.ToString());
            // The label word comes from Humanizer.ToQuantity with the same count, so it matches
            // the number shown beside it.
            _bingoText.SetText(BB.Utils.Humanizer.ToQuantity(amount, "Bingo"));
            _bingosStates.ToState("bingo_left");

            if (withPuls)
            {
                _bingosTextStates.ToState("blink");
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
        /// The desktop panel always shows both players and cards; isUserPlayed is ignored.
        /// </summary>
        public void SetPlayersData(int players, int cards, bool isUserPlayed)
        {
            _playersNumberText.SetText(players.ToString());
            _playerText.SetText(BB.Utils.Humanizer.ToQuantity(players, "Player"));

            _cardsNumberText.SetText(cards.ToString());
            _cardsText.SetText(BB.Utils.Humanizer.ToQuantity(cards, "Card"));
        }

        /// <summary>
        /// Maps the multiplier to a chest state: 0 gives dis, 1 gives enable, and any other value,
        /// for example 3, gives enable_mult with the text x3.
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

        public void SetBingos(int amount, bool isUserPlayed)
        {
            _bingosNumberText.SetText(amount.ToString());
            _bingoText.SetText(BB.Utils.Humanizer.ToQuantity(amount, "Bingo"));
            _bingosStates.ToState("bingo");
        }

        /// <summary>
        /// Returns the panel to zero counts and the dis chest state. The default chest comes back
        /// only if SetDefaultView has run, because SetChestView skips null. The counter ends in the
        /// bingo state, not bingo_left.
        /// </summary>
        public void Reset()
        {
            SetChestMultiplayer(0);
            SetChestView(_defaultChestView);
            
            SetBingos(0, false);
            SetPlayersData(0, 0, false);
            
            SetBingoColorOriginal();
        }

        /// <summary>
        /// A null chest keeps the current content; otherwise the placeholder is emptied first, so
        /// only one chest view is shown at a time.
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
        /// Keeps the view for Reset and registers it with AddOwnership before displaying it.
        /// </summary>
        public void SetDefaultView(IContentView defaultChest)
        {
            _defaultChestView = defaultChest;
            AddOwnership(defaultChest);
            
            SetChestView(defaultChest);
        }
        
        /// <summary>
        /// Must run before ShowMergedCityTooltipAsync; the factory calls it only when the merged
        /// city tooltip is requested.
        /// </summary>
        public void SetMergedCityTooltipView(IMergedCityTooltipView tooltipView)
        {
            _mergedCityTooltipView = tooltipView;
            _mergedCityTooltipPlaceholder.AddChild(_mergedCityTooltipView);
        }

        /// <summary>
        /// Nothing in this class turns the button back on.
        /// </summary>
        public void DisableWinPatternsButton()
        {
            _winPatterns.Disabled = true;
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
        /// Delegates to the tooltip view; without an earlier SetMergedCityTooltipView the field is
        /// still null, and this call throws a NullReferenceException.
        /// </summary>
        public Task ShowMergedCityTooltipAsync(float durationInMs, CancellationToken token)
        {
            return _mergedCityTooltipView.ShowAsync(durationInMs, token);
        }

        /// <summary>
        /// Shared by SetBingosLeft and Reset to clear the darken state.
        /// </summary>
        private void SetBingoColorOriginal()
        {
            _bingoColor.ToState("original");
        }
    }
}
