/*
 * Drives the dice minigame popup. The constructor binds named scene nodes into sub-components:
 * roll button, progress bars, tiers bar, timer and tier-complete popup, plus the jackpot tooltip
 * and banner when a tooltip node exists. It also keeps raw holders for effects that are switched
 * by state. Tiles are found by formatted ids in the tiles container, and the tile count, the pin
 * direction and the directional checks are all built on GetTile. Several nodes (rewards
 * placeholders, hole, dice root, frame pulse) are looked up on first access and cached. Show and
 * hide animations run on the shared frame pulse, and paired Show/Hide and Enable/Disable methods
 * flip the same holders between opposite states.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Common.Nodes;
using BB.Features.DiceMetaChallange.Minigame.Views.Components;
using BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar;
using BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar.Components;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Vector;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    internal class DiceMetaMiniGameView : Popup<Unit>, IDiceMetaMiniGameView
    {
        /// <summary>
        /// Plain tiles use "tile_{n}". A tile may instead carry a "_left" or "_right" suffix, and
        /// IsTileHaveDirection treats tiles that exist only under a suffixed id as directional.
        /// </summary>
        private const string TileIdFormat = "tile_{0}";
        private const string TileLeftIdFormat = TileIdFormat + "_left";
        private const int ShowDuration = 350;
        /// <summary>
        /// Equal to ShowDuration, so in HideAnimationAsync the scale and the fade run in parallel
        /// for the same length and finish together.
        /// </summary>
        private const int HideDuration = ShowDuration;
        /// <summary>
        /// Scale factor on both axes that the content grows to while it fades out on hide.
        /// </summary>
        private const float ScaleTo = 1.5f;
        
        private readonly ControlNode _backgroundNode;
        private readonly ContainerNode _specialBoxIcons;
        
        private readonly ContainerNode _tiles;
        private readonly ContainerNode _doubleRewardPlaceholders;
        private readonly IControlComponentHolder _edgeShadowComponentHolder;
        private readonly IControlComponentHolder _pushArrowComponentHolder;
        private readonly IControlComponentHolder _dashboardStatesHolder;
        private readonly IControlComponentHolder _backLayerState;
        private readonly IControlComponentHolder _buttonBlinkHolder;
        /// <summary>
        /// Null until TilesCount is first read, then cached; tiles added to the scene afterwards
        /// are not counted.
        /// </summary>
        private int? _tilesCount;
        private ContainerNode? _rewardsPlaceholder;
        private ContainerNode? _rewardsCentralPlaceholder;
        private ControlNode? _holePlaceholder;
        private ContainerNode? _throwableDicesRoot;
        private IFramePulse? _framePulse;

        /// <summary>
        /// Maps each tile mode to the state name SetTileState switches to. A mode missing from this
        /// table makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TileViewMod, string> _tileViewModStates =
            new Dictionary<TileViewMod, string>
            {
                {TileViewMod.Normal, "normal"},
                {TileViewMod.PrizeGreen, "prize_green"},
                {TileViewMod.PrizeRed, "prize_red"},
                {TileViewMod.PrizeSmall, "prize_small"}
            };
        /// <summary>
        /// Starts with an empty handler so OnShowed can raise it without a null check.
        /// </summary>
        public event Action MiniGameShowed = () => {};

        public DiceMetaMiniGameView(ContainerNode rootNode,
            Func<ControlNode, ITierCompletePopupComponent> tierCompletePopupFactory,
            Func<AbstractNode, ITiersBarComponent> tierBarComponentFactory,
            IHierarchicContentManager contentManager)
            : base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen"), contentManager)
        {
            // The sub-components are looked up on the passed rootNode, while the fields set
            // further down search the inherited _rootNode.
            PoisonProgressComponent =
                new PoisonProgressComponent(rootNode.FindById<ContainerNode>("progress_fill"));
            RollButtonComponent = new RollButtonComponent(rootNode.FindById<ContainerNode>("roll_btn_cont"));
            TierProgressComponent = new TierProgressComponent(rootNode.FindById<ControlNode>("dashboard_cont"));
            // TierProgressComponent, TiersBarComponent and _dashboardStatesHolder all bind to the
            // same "dashboard_cont" node.
            TiersBarComponent = tierBarComponentFactory(rootNode.FindById<ContainerNode>("dashboard_cont"));
            TierCompletePopupComponent = tierCompletePopupFactory(rootNode.FindById<ControlNode>("big_win_cont"));
            // Hides the tiers bar confetti as soon as the tier-complete popup starts counting up
            // its reward amount.
            TierCompletePopupComponent.RewardAmountIncreaseStarted += TiersBarComponent.HideConfetti;
            CloseButton = rootNode.FindById<ButtonNode>("close_btn");
            HelpButton = rootNode.FindById<ButtonNode>("tutorial_btn");
            TimerViewComponent = new TimerViewComponent(rootNode.FindById<ControlNode>("timer"));
            
            var tooltip = rootNode.FindById<ControlNode>("tooltip");
            // Both jackpot views are created only when a "tooltip" node is present. Otherwise
            // JackpotTooltipView and JackpotBannerView stay null and callers must check them.
            if (tooltip != null)
            {
                JackpotTooltipView = new JackpotTooltipView(tooltip);
                JackpotBannerView = new JackpotBannerView(rootNode.FindById<ContainerNode>("blitzpot_banner"));
            }

            _backgroundNode = _rootNode.FindById<ControlNode>("background");
            IgnoreBackButton();
            _specialBoxIcons = _rootNode.FindById<ContainerNode>("special_box_phs");
            _tiles = _rootNode.FindById<ContainerNode>("tiles");
            _doubleRewardPlaceholders = _rootNode.FindById<ContainerNode>("anim_double_phs");
            _edgeShadowComponentHolder = _rootNode.FindById<ControlNode>("edge_shadow");
            _pushArrowComponentHolder = _rootNode.FindById<IControlComponentHolder>("push_arrow");
            OutOfDicePlaceholder = _rootNode.FindById<ContainerNode>("tooltip_ph");
            DiceContainerPlaceholder = _rootNode.FindById<AbstractNode>("bell_states");
            _buttonBlinkHolder = _rootNode.FindById<IControlComponentHolder>("button_blink");
            _dashboardStatesHolder = _rootNode.FindById<IControlComponentHolder>("dashboard_cont");
            _backLayerState = _rootNode.FindById<IControlComponentHolder>("back_cover_states");
        }
        
        public ITierCompletePopupComponent TierCompletePopupComponent { get; }
        public ITiersBarComponent TiersBarComponent { get; }
        public ITimerViewComponent TimerViewComponent { get; }
        public ButtonNode CloseButton { get; }
        public ButtonNode HelpButton { get; }
        /// <summary>
        /// Fetched from the root node on first access and reused for every later animation.
        /// </summary>
        public IFramePulse FramePulse => _framePulse ??= _rootNode.GetFramePulse();

        public IPoisonProgressComponent PoisonProgressComponent { get; }

        public ITierProgressComponent TierProgressComponent { get; }

        public IRollButtonComponent RollButtonComponent { get; }

        public IJackpotTooltipView? JackpotTooltipView { get; }
        public IJackpotBannerView? JackpotBannerView { get; }
        
        public IPinView? PinView { get; private set; }

        public ContainerNode ThrowableDicesRoot => _throwableDicesRoot ??=
            _rootNode.FindById<ContainerNode>("dice_phs");

        public AbstractNode? DiceContainerPlaceholder { get; }

        public bool Visible
        {
            get => Content.Visible;
            set => Content.Visible = value;
        }

        /// <summary>
        /// Counts tiles from index 0 upward until GetTile returns null, so numbering must be
        /// contiguous. With tile_0, tile_1_left, tile_2 and tile_4 present, the count is 3 and
        /// tile_4 is never reached.
        /// </summary>
        public int TilesCount
        {
            get
            {
                if (_tilesCount == null)
                {
                    var count = 0;
                    while (GetTile(count) != null)
                    {
                        count++;
                    }

                    _tilesCount = count;
                }

                return _tilesCount.Value;
            }
        }

        public ContainerNode? OutOfDicePlaceholder { get; }

        public void ShowSpecialBoxIcon(int tileIndex)
        {
            // Throws when the special box container is absent. Otherwise the icon is found by the
            // plain "tile_{index}" id, even for directional tiles, and switched to "show".
            if (_specialBoxIcons == null)
            {
                throw new AppException($"Dice Minigame: tried to activate spicial box for invalid assets. " +
                                       $"TileIndex: {tileIndex}");
            }
            
            _specialBoxIcons.FindById<ControlNode>(string.Format(TileIdFormat, tileIndex))!
                .ToState("show");
        }

        /// <summary>
        /// Completes on the first short or long roll click, and the second delegate unsubscribes
        /// from both events. Cancellation is swallowed, so the method returns normally either way
        /// and callers must check stopToken to tell a click from a close.
        /// </summary>
        public async Task WaitForRollButtonClickAsync(CancellationToken stopToken)
        {
            try
            {
                await TaskUtils.FromEvent(s =>
                    {
                        RollButtonComponent.RollClicked += s;
                        RollButtonComponent.OnRollLongClicked += s;
                    }, s =>
                    {
                        RollButtonComponent.RollClicked -= s;
                        RollButtonComponent.OnRollLongClicked -= s;
                    },
                    stopToken);
            }
            catch (OperationCanceledException)
            {
                //ignore it. User closed popup using software escape
            }
        }

        public Task ShowAnimationAsync()
        {
            return Content.StartActionAsync(new FadeInAction(Content, ShowDuration), FramePulse);
        }

        public async Task HideAnimationAsync()
        {
            // Only the first SnapshotNode, if any, shows its snapshot. That finishes before the
            // content starts scaling to ScaleTo while fading out.
            var snapshots = Content.FindByType<SnapshotNode>();
            if (snapshots.Length > 0)
            {
                await snapshots[0].ShowSnapshotAsync();
            }
            await Content.StartActionAsync(new Parallel(
                    Content.GetScaleAction(new Vector2D(ScaleTo, ScaleTo), ShowDuration),
                    new FadeOutAction(Content, HideDuration))
            , FramePulse);
        }

        /// <summary>
        /// Always returns two entries, for the 1-based ids "double_phs_1" and "double_phs_2".
        /// </summary>
        public IReadOnlyList<AbstractNode> GetDoubleRewardPlaceholders()
        {
            return new[]
            {
                _doubleRewardPlaceholders.FindById(string.Format("double_phs_{0}", 1)),
                _doubleRewardPlaceholders.FindById(string.Format("double_phs_{0}", 2)),
            };
        }

        public void EnableTopButtons()
        {
            TiersBarComponent.EnableMapButton();
            CloseButton.Disabled = false;
            HelpButton.Disabled = false;
        }

        /// <summary>
        /// Mirror of EnableTopButtons: the map, close and help buttons are disabled together.
        /// </summary>
        public void DisableTopButtons()
        {
            TiersBarComponent.DisableMapButton();
            CloseButton.Disabled = true;
            HelpButton.Disabled = true;
        }

        /// <summary>
        /// Tries the three possible ids in order; for index 3 that is "tile_3", then "tile_3_left",
        /// then "tile_3_right". Returns null when none exists.
        /// </summary>
        public ControlNode? GetTile(int index)
        {
            var zeroPointTile = _tiles.FindById<ControlNode>(string.Format(TileIdFormat, index));
            if (zeroPointTile != null)
            {
                return zeroPointTile;
            }
            
            zeroPointTile = _tiles.FindById<ControlNode>(string.Format(TileLeftIdFormat, index));
            if (zeroPointTile != null)
            {
                return zeroPointTile;
            }

            return _tiles.FindById<ControlNode>(string.Format(TileIdFormat + "_right", index));
        }

        public ContainerNode? GetRewardsPlaceholder()
        {
            return _rewardsPlaceholder ??= _rootNode.FindById<ContainerNode>("rewards_ph");
        }
        
        public ContainerNode? GetRewardsCentralPlaceholder()
        {
            return _rewardsCentralPlaceholder ??= _rootNode.FindById<ContainerNode>("rewards_ph_center");
        }

        /// <summary>
        /// True only for an index below TilesCount whose tile has no plain id, so it exists only as
        /// a _left or _right variant. With 10 tiles and only "tile_4_left" present, index 4 gives
        /// true and index 10 gives false. Reading TilesCount here also fills its cache.
        /// </summary>
        public bool IsTileHaveDirection(int index)
        {
            return index < TilesCount && _tiles.FindById<ControlNode>(string.Format(TileIdFormat, index)) == null;
        }

        public ControlNode? GetHolePlaceholder()
        {
            return _holePlaceholder ??= _rootNode.FindById<ControlNode>("rewards_hole");
        }

        /// <summary>
        /// Reuses the cached hole placeholder; StopRewardsHole returns it to "default".
        /// </summary>
        public void PlayRewardsHole()
        {
            var holePlaceholder = GetHolePlaceholder();
            holePlaceholder.ToState("play");
        }

        public void PlayButtonBlink()
        {
            _buttonBlinkHolder.ToState("show");
        }
        
        public void StopRewardsHole()
        {
            var holePlaceholder = GetHolePlaceholder();
            holePlaceholder.ToState("default");
        }
        
        public AbstractNode GetThrowStartPoint()
        {
            return _rootNode.FindById<AbstractNode>("dice_start");
        }

        /// <summary>
        /// Final slots are laid out per dice count: the second of three dice (zero-based 1) lands
        /// on "dice_3_1" under ThrowableDicesRoot.
        /// </summary>
        public AbstractNode GetThrowFinalPoint(int zeroBasedDiceNumber, int totalDicesCount)
        {
            return ThrowableDicesRoot.FindById<AbstractNode>($"dice_{totalDicesCount}_{zeroBasedDiceNumber}");
        }

        public PinViewDirection GetPinDirectionByTileIndex(int index)
        {
            // Walks backward from index itself, wrapping around, and stops on reaching index + 1,
            // so every tile except the next one is checked. With 10 tiles and index 2 the order is
            // 2, 1, 0, 9, …, 4. With one tile the loop never runs; with zero tiles the modulo
            // throws DivideByZeroException.
            for (var idx = (index + 1) % TilesCount; index != idx; index = (index - 1 + TilesCount) % TilesCount)
            {
                if (IsTileHaveDirection(index) == false) continue;
                // The first directional tile decides: with no "_left" id for it under the root the
                // pin points Right, otherwise Left.
                if (_rootNode.FindById<ControlNode>(string.Format(TileLeftIdFormat, index)) == null)
                    return PinViewDirection.Right;
                return PinViewDirection.Left;
            }

            // No directional tile was found on the way, so the default is Right.
            return PinViewDirection.Right;
        }

        public void SetTileState(ControlNode tile, TileViewMod mod)
        {
            tile.ToState(_tileViewModStates[mod]);
        }

        /// <summary>
        /// Stores the pin for PinView, gives it the largest draw order and parents it to the
        /// rewards placeholder. It then converts the tile's world position into that placeholder's
        /// local space, so the pin sits over the tile whatever the placeholder's own transform.
        /// </summary>
        public void AddPin(IPinView pinView, ControlNode tile)
        {
            PinView = pinView;
            pinView.Content.DrawOrder = int.MaxValue;
            GetRewardsPlaceholder()!.AddChild(pinView);
            var tilePosition = tile.TransformModel.WorldTransform.Position;
            pinView.Content.TransformModel.Position = GetRewardsPlaceholder()!.CalculateWorldToLocal(tilePosition);
        }

        /// <summary>
        /// Scans "reward_ph_0", "reward_ph_1" and so on, returning the first that exists and for
        /// which IsNodeWillMatchScreenInPlaceholder accepts the reward content. The scan stops at
        /// the first missing index and then throws. For example, if reward_ph_0 is rejected and
        /// reward_ph_1 is missing, the AppException is raised.
        /// </summary>
        public ControlNode GetRewardPlaceholder(IAnimReward rewardView)
        {
            ControlNode? newRewardPlaceholder;
            var index = 0;
            do
            {
                newRewardPlaceholder = _rootNode.FindById<ControlNode>(string.Format("reward_ph_{0}", index));
                if (newRewardPlaceholder != null && rewardView.Content.IsNodeWillMatchScreenInPlaceholder(newRewardPlaceholder))
                {
                    return newRewardPlaceholder;
                }
                
                index++;
            } while (newRewardPlaceholder != null);

            throw new AppException("Unable to find suitable reward placeholder for dice minigame for " 
                + rewardView.Content.Id);
        }

        public void ShowPushArrow()
        {
            // The null-conditional call makes this and HidePushArrow no-ops when the layout has no
            // push arrow.
            _pushArrowComponentHolder?.ToState("loop");
        }

        public void HidePushArrow()
        {
            _pushArrowComponentHolder?.ToState("hide");
        }
        
        public void ShowEdgeShadows()
        {
            _edgeShadowComponentHolder.ToState("on");
        }

        public void HideEdgeShadows()
        {
            _edgeShadowComponentHolder.ToState("off");
        }

        /// <summary>
        /// Disables the roll button, makes the dashboard inactive and darkens the back layer;
        /// HideDarkenLayer undoes all three.
        /// </summary>
        public void ShowDarkenLayer()
        {
            RollButtonComponent.DisableRollButton();
            _dashboardStatesHolder.ToState("inactive");
            _backLayerState.ToState("on_dark");
        }

        public void HideDarkenLayer()
        {
            RollButtonComponent.EnableRollButton();
            _dashboardStatesHolder.ToState("active");
            _backLayerState.ToState("off_dark");
        }

        protected override void OnShowed()
        {
            // The base show logic runs before subscribers are told the minigame is shown.
            base.OnShowed();
            MiniGameShowed();
        }
    }
}
