/*
 * Drives the slots mini-game's main screen. Button clicks are re-raised as events, and callers
 * push bet values, bet sounds, button states and win results back in. The win meter shows a reward
 * in two containers that always get the same state, and HideWinMeter resets and empties them. The
 * city-title big win runs a fixed chain of animation states, flies the collection item into the
 * room header, and cleans up in a finally block. Show and HideAsync fade the whole view, with
 * Visible switched on before fading in and off only after fading out.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Bingo.RoomModules.MiniGames.Common.Views;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable.Views;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Reels;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    internal class SlotsMiniGameMainView : UiControl, ISlotsMiniGameMainView
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        /// <summary>
        /// Duration given to both FadeInAction and FadeOutAction, so showing and hiding take the
        /// same time.
        /// </summary>
        private const int FadeDuration = 415;

        private readonly ButtonNode _betUpButton;
        private readonly ButtonNode _betDownButton;
        private readonly ButtonNode _spinStopButton;
        private readonly ControlNode _betSymbol;
        private readonly AbstractTextRendererNode _betTextNode;

        private readonly AbstractTextRendererNode _rewardTextNode;

        private readonly ContainerNode _collectionPlaceholder;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly ControlNode _rewardContainer;

        /// <summary>
        /// Second copy of the reward display; PlayWinAnimationAsync always puts it into the same
        /// state as _rewardContainer.
        /// </summary>
        private readonly ControlNode _flyingRewardContainer;
        private readonly ContainerNode _flyRewardPlaceholder;
        private readonly ContainerNode _flyCollectionPlaceholder;

        private readonly ControlNode _winMeter;

        private readonly ControlNode _bigWin;

        /// <summary>
        /// Bet sounds are played by switching this node's states rather than through sound players
        /// directly.
        /// </summary>
        private readonly ControlNode _betButtonSounds;

        private readonly ContainerNode _htgItemPlaceholder;

        private readonly ContainerNode _tooltipPlaceholder;

        public SlotsMiniGameMainView(ContainerNode rootNode, IHierarchicContentManager contentManager, IBingoRoomLayoutView bingoRoomLayoutView, IRewardViewFactory rewardViewFactory) : base(rootNode, contentManager)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _rewardViewFactory = rewardViewFactory;

            // The paytable sub-view wraps the "paytable" subtree of the same root.
            Paytable = new PaytableComponent(rootNode.FindById<ContainerNode>("paytable"));

            _betUpButton = rootNode.FindById<ButtonNode>("btnup");
            _betDownButton = rootNode.FindById<ButtonNode>("btndown");
            _spinStopButton = rootNode.FindById<ButtonNode>("btn_spin");
            _betSymbol = rootNode.FindById<ControlNode>("bet_symbol");
            _betTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_bet");

            _rewardContainer = rootNode.FindById<ControlNode>("reward_symbol");
            _collectionPlaceholder = _rewardContainer.FindById<ContainerNode>("collection_placeholder");
            _rewardPlaceholder = _rewardContainer.FindById<ContainerNode>("reward_placeholder");

            _flyingRewardContainer = rootNode.FindById<ControlNode>("fly_reward");
            _flyRewardPlaceholder = _flyingRewardContainer.FindById<ContainerNode>("reward_placeholder");
            _flyCollectionPlaceholder = _flyingRewardContainer.FindById<ContainerNode>("collection_placeholder");

            _rewardTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_text");

            _winMeter = rootNode.FindById<ControlNode>("winmeter");

            _bigWin = rootNode.FindById<ControlNode>("big_win");
            _htgItemPlaceholder = _bigWin.FindById<ContainerNode>("HTG_item_placeholder_big");

            _tooltipPlaceholder = rootNode.FindById<ContainerNode>("htg_tooltip");

            _betButtonSounds = rootNode.FindById<ControlNode>("bet_sounds");

            // Lambdas read the event fields when a click happens, so handlers added after
            // construction still receive clicks.
            _betUpButton.Clicked += () => BetUpClicked();
            _betDownButton.Clicked += () => BetDownClicked();
            _spinStopButton.Clicked += () => SpinStopClicked();
        }

        /// <summary>
        /// Events start with an empty delegate, so raising them with no subscribers does not throw.
        /// </summary>
        public event Action BetUpClicked = () => { };

        public event Action BetDownClicked = () => { };

        public event Action SpinStopClicked = () => { };

        public IPaytableComponent Paytable { get; }

        /// <summary>
        /// Affects only the two bet buttons. The visual state and the Disabled flag are set
        /// together so looks and input agree. The spin button is handled by ToggleSpinStopButton.
        /// </summary>
        public void ToggleControls(bool isEnabled)
        {
            string state = isEnabled ? "up" : "dis";
            _betUpButton.ToState(state);
            _betDownButton.ToState(state);
            _betUpButton.Disabled = !isEnabled;
            _betDownButton.Disabled = !isEnabled;
        }

        /// <summary>
        /// Disables betting and forces the spin button into its closed look; BettingClosed ignores
        /// the flag passed with it.
        /// </summary>
        public void CloseBetting()
        {
            ToggleControls(false);
            ToggleSpinStopButton(SpinStopButtonState.BettingClosed, false);
        }

        public void SetBet(MiniGameBetModel bet)
        {
            _betTextNode.ChangeText(bet.Cost.ToCommaSeparatedString());
            // The currency enum's integer value picks the symbol state; for example, a currency
            // value of 1 selects "symbol_1".
            _betSymbol.ToState($"symbol_{(int)bet.Currency}");
        }

        public void PlayBetSound(BetSoundType soundType)
        {
            // Going through "default" first makes a repeat of the same sound a fresh state change.
            // Sound types not listed below leave the node at "default".
            _betButtonSounds.ToState("default");

            switch (soundType)
            {
                case BetSoundType.Increase:
                    _betButtonSounds.ToState("increase");
                    break;
                case BetSoundType.Decrease:
                    _betButtonSounds.ToState("decrease");
                    break;
                case BetSoundType.MaxBet:
                    _betButtonSounds.ToState("max");
                    break;
                // Hitting either bet limit plays the same "fail" state.
                case BetSoundType.MinBetReached:
                case BetSoundType.MaxBetReached:
                    _betButtonSounds.ToState("fail");
                    break;
            }
        }

        public Task AnimateBigWinAsync()
        {
            return _bigWin.ToStateAsync("big_win");
        }

        public void AddTooltip(ISlotsMiniGameTooltipView tooltip)
        {
            _tooltipPlaceholder.AddChild(tooltip);
        }

        /// <summary>
        /// Adds the collection item scaled into the big-win placeholder and builds its fly-out
        /// animation. Then it awaits "htg_transition", "htg_win" and "fly_title" in order. Next it
        /// places the city title in the header, flies the item toward the header and plays the
        /// title animation.
        /// </summary>
        public async Task AnimateHtgBigWinAsync(IContentView collectionItem, IHtgCityTitleView cityTitle)
        {
            _htgItemPlaceholder.AddWithScaling(collectionItem);

            var parallelHeaderAction = GetFlyingAnimation(collectionItem);

            try
            {
                await _bigWin.ToStateAsync("htg_transition");

                await _bigWin.ToStateAsync("htg_win");

                await _bigWin.ToStateAsync("fly_title");

                // The title is put into the header before the item flies, so it is already there
                // when the move ends.
                _bingoRoomLayoutView.GetView<IHeaderView>().SetTitleView(cityTitle);

                await _bigWin.StartActionAsync(parallelHeaderAction);

                await cityTitle.AnimateAsync();
            }
            finally
            {
                _bingoRoomLayoutView.GetView<IHeaderView>().RemoveTitleView(cityTitle);

                _htgItemPlaceholder.RemoveChild(collectionItem, ComponentRemoveMode.Detach);

                await _bigWin.ToStateAsync("default");
            }
        }

        /// <summary>
        /// Moves the item from the big-win placeholder to the header view linearly over 200 while
        /// fading it out over the same 200, both at once.
        /// </summary>
        private Monosyne.Actions.Interval.ParallelInterval GetFlyingAnimation(IContentView flyingItem)
        {
            var moveAction = new MoveFromToObjectAction(flyingItem.Content, _htgItemPlaceholder, _bingoRoomLayoutView.GetView<IHeaderView>().Content)
                .WithDuration(200).WithInterpolateFunction(Monosyne.Vector2D.LinearInterpolationDelegate);

            var fadeOutAction = new FadeOutAction(flyingItem.Content, 200);

            return new Monosyne.Actions.Interval.ParallelInterval(moveAction, fadeOutAction);
        }

        /// <summary>
        /// Each placeholder gets its own view from the factory, since the main and flying
        /// containers each need a child of their own.
        /// </summary>
        public Task AnimateWinMeterAsync(RewardModel reward)
        {
            _rewardPlaceholder.AddWithScaling(_rewardViewFactory.Create(reward));
            _flyRewardPlaceholder.AddWithScaling(_rewardViewFactory.Create(reward));

            return PlayWinAnimationAsync(reward);
        }

        private Task PlayWinAnimationAsync(RewardModel reward)
        {
            // An amount of zero or less leaves the label blank, so a reward with no amount shows
            // only its symbol.
            _rewardTextNode.ChangeText(reward.Amount > 0 ? reward.Amount.ToCommaSeparatedString() : string.Empty);

            // Collection rewards use the "collection" state and every other reward type uses
            // "reward".
            string state = reward.Type == RewardType.Collection ? "collection" : "reward";

            _rewardContainer.ToState(state);
            _flyingRewardContainer.ToState(state);

            // The returned task completes when the win meter's "show" state finishes.
            return _winMeter.ToStateAsync("show");
        }

        /// <summary>
        /// Call after the win animation to reset the meter; it clears all four placeholders,
        /// including both collection slots.
        /// </summary>
        public void HideWinMeter()
        {
            _winMeter.ToState("default");
            _rewardPlaceholder.RemoveAllChildren();
            _flyRewardPlaceholder.RemoveAllChildren();
            _collectionPlaceholder.RemoveAllChildren();
            _flyCollectionPlaceholder.RemoveAllChildren();
        }

        /// <summary>
        /// Spin uses "up"/"dis", Stop uses "up_2"/"dis_2", and BettingClosed is always disabled
        /// with "dis_3". Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public void ToggleSpinStopButton(SpinStopButtonState state, bool isEnabled)
        {
            switch (state)
            {
                case SpinStopButtonState.Spin:
                    _spinStopButton.Disabled = !isEnabled;
                    _spinStopButton.ToState(isEnabled ? "up" : "dis");
                    break;
                case SpinStopButtonState.Stop:
                    _spinStopButton.Disabled = !isEnabled;
                    _spinStopButton.ToState(isEnabled ? "up_2" : "dis_2");
                    break;
                case SpinStopButtonState.BettingClosed:
                    _spinStopButton.Disabled = true;
                    _spinStopButton.ToState("dis_3");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        public void Show()
        {
            Content.Visible = true;

            // The fade-in is started but not awaited, so Show returns at once.
            new FadeInAction(Content, FadeDuration).StartAction(Content.GetFramePulse());
        }

        public async Task HideAsync()
        {
            await new FadeOutAction(Content, FadeDuration).StartActionAsync(Content.GetFramePulse());

            Content.Visible = false;
        }
    }
}
