/*
 * Manages the DaubOMeter progress bar on mobile: it places the bar over the room, hides the
 * leaderboard's top places, and collapses the stats, user list and rank header nodes to make room
 * for it. Three node-to-CollapseInfo maps are built lazily on first use and then cached. Clasp
 * animations play with them when the bar is shown, and they are reset to their defaults when the
 * bar is removed. While the bar is visible, a click toggles it between minimized and expanded.
 * `_isMinimized` decides whether fill animations play or only the text updates. `_isTierUpdating`
 * blocks toggling while a tier change is animating.
 */
using System;
using Core.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using BB.Bingo.Room.Common.Events;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar
{
    internal class DaubOMeterBarControllerMobile : DaubOMeterBarControllerBase
    {
        public DaubOMeterBarControllerMobile(
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            IDaubOMeterAnimator daubOMeterAnimator,
            IDaubOMeterViewsFactory daubOMeterViewsFactory,
            IDaubOMeterInfoProvider daubOMeterModuleInfoProvider,
            IDaubOMeterRewardsTableViewFactory rewardsTableViewFactory,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IPromosManager promosManager
        ) :
            base(bingoRoomLayoutView, eventAggregator, daubOMeterAnimator, daubOMeterViewsFactory, daubOMeterModuleInfoProvider, 
                rewardsTableViewFactory, modsSoundPlayerProvider, promosManager)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _daubOMeterSoundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.DaubOMeter);
            _daubOMeterAnimator = daubOMeterAnimator;
        }

        #region Fields

        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IBingoSoundPlayer _daubOMeterSoundPlayer;
        private readonly IDaubOMeterAnimator _daubOMeterAnimator;

        /// <summary>
        /// Each map is null until its property is first read, and is then kept for the controller's
        /// lifetime. The reset in RemoveProgressView therefore restores the same nodes that the
        /// show animation moved.
        /// </summary>
        private Dictionary<AbstractNode, CollapseInfo> _rankNodesClaspMap;
        private Dictionary<AbstractNode, CollapseInfo> _statsNodesClaspMap;
        private Dictionary<AbstractNode, CollapseInfo> _layoutNodesClaspMap;

        /// <summary>
        /// This is set only by user clicks. RemoveProgressView clears it, so the next show starts
        /// expanded and with full fill animations.
        /// </summary>
        private bool _isMinimized = false;
        /// <summary>
        /// This is true only while UpdateTierAnimatedAsync awaits the base update. OnViewClicked
        /// ignores clicks while it is set.
        /// </summary>
        private bool _isTierUpdating = false;

        #endregion

        #region Properties

        /// <summary>
        /// Unlike the other two maps, the stats and user list containers clasp to a Y derived from
        /// the progress marker's on-screen height, not to 0.
        /// </summary>
        private Dictionary<AbstractNode, CollapseInfo> LayoutNodesClaspMap
        {
            get
            {
                if (_layoutNodesClaspMap == null)
                {
                    var lobbyChatView = _bingoRoomLayoutView.GetNode<ContainerNode>("user_list");
                    var statsView = _bingoRoomLayoutView.GetNode<ContainerNode>("stats");

                    var nodesCollection = new AbstractNode[]
                    {
                        statsView,
                        lobbyChatView,
                    };

                    var progressMarkerWorldRect = default(RectangleF);
                    // This computes the marker's world-space rectangle from its position, origin,
                    // local rect and transform, and only the Height is used. The ProgressView must
                    // already exist and implement IDaubOMeterProgressView, or the cast throws.
                    RectangleF.BoundingRectangle(((IDaubOMeterProgressView)ProgressView).ProgressMarker.WorldPosition, ((IDaubOMeterProgressView)ProgressView).ProgressMarker.Origin, ((IDaubOMeterProgressView)ProgressView).ProgressMarker.BoundingRect, ((IDaubOMeterProgressView)ProgressView).ProgressMarker.WorldTransform, ref progressMarkerWorldRect);
                    var minimizedY = progressMarkerWorldRect.Height / DaubOMeterConstants.ClaspMarkerDevideCoeficient;
                    _layoutNodesClaspMap = DaubOMeterAnimationUtils.CreateYClaspPositionsMap(nodesCollection, minimizedY);
                }

                return _layoutNodesClaspMap;
            }
        }

        private Dictionary<AbstractNode, CollapseInfo> StatsNodesClaspMap
        {
            get
            {
                if (_statsNodesClaspMap == null)
                {
                    var statsView = _bingoRoomLayoutView.GetView<IStatsView>();

                    // Rooms without win patterns collapse only the round status placeholder.
                    var nodesCollection = statsView.IsWinPatternsSupported
                        ? new AbstractNode[]
                        {
                            statsView.PatternsPlaceholder,
                            statsView.RoundStatusPlaceholder
                        }
                        : new AbstractNode[]
                        {
                            statsView.RoundStatusPlaceholder
                        };

                    _statsNodesClaspMap = DaubOMeterAnimationUtils.CreateYClaspPositionsMap(nodesCollection, 0f);
                }

                return _statsNodesClaspMap;
            }
        }

        private Dictionary<AbstractNode, CollapseInfo> RankNodesClaspMap
        {
            get
            {
                if (_rankNodesClaspMap == null)
                {
                    var rankView = _bingoRoomLayoutView.GetView<IRankView>();
                    var headnodes = rankView.TopLayoutPresenter.LayoutNodes;
                    // The layout nodes are copied once, so nodes added to the rank header after
                    // the first access are not collapsed or reset.
                    var headnodesArray = headnodes.ToArray(headnodes.Count);
                    _rankNodesClaspMap = DaubOMeterAnimationUtils.CreateYClaspPositionsMap(headnodesArray, 0f);
                }

                return _rankNodesClaspMap;
            }
        }

        #endregion

        #region DaubOMeterBarControllerBase methods

        /// <summary>
        /// Because this is async void, the caller cannot await the hiding of the top places, and
        /// the view is attached before that hiding finishes.
        /// </summary>
        protected override async void AddProgressView()
        {
            _bingoRoomLayoutView.OverRoomPlaceholder.AddChild(ProgressView);
            await _bingoRoomLayoutView.GetView<IRankView>().HideRankTopPlacesAsync();
        }

        protected override async void RemoveProgressView()
        {
            // The click handler is detached and the minimized state cleared before teardown, so a
            // late click cannot start a toggle on a removed view.
            ProgressView.Clicked -= OnViewClicked;
            _isMinimized = false;
            _bingoRoomLayoutView.OverRoomPlaceholder.RemoveChild(ProgressView);

            await _bingoRoomLayoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
            // Reading these properties builds any map not built yet, so the reset always covers
            // all three node groups.
            DaubOMeterAnimationUtils.ResetClaspToDefault(LayoutNodesClaspMap);
            DaubOMeterAnimationUtils.ResetClaspToDefault(RankNodesClaspMap);
            DaubOMeterAnimationUtils.ResetClaspToDefault(StatsNodesClaspMap);
        }

        /// <summary>
        /// The steps run in order: clasp the rank header, expand the marker, then clasp stats and
        /// layout nodes while the bar shows, and finally rotate the arrow from tier point 0 to
        /// TierNumber. One frame pulse is captured and shared by every clasp animation.
        /// </summary>
        protected override Task ShowViewAnimatedAsync()
        {
            var framePulse = ProgressView.Content.GetFramePulse();

            // Clicking the bar toggles it between collapsed and expanded.
            ProgressView.Clicked += OnViewClicked;

            // The same sound is played for showing, minimizing and maximizing.
            _daubOMeterSoundPlayer.PlaySound("sound_collapse_mobile");
            return new Flow(StopToken, "ShowViewAnimatedFlow")
                .WithTask(() => _daubOMeterAnimator.PlayClaspAnimationAsync(RankNodesClaspMap, DaubOMeterConstants.ClaspDurationMs, framePulse))
                .WithVoid(((IDaubOMeterProgressView)ProgressView).ProgressMarker.Expand)
                .WithTask(() => Task.WhenAll(
                _daubOMeterAnimator.PlayClaspAnimationAsync(StatsNodesClaspMap, DaubOMeterConstants.ClaspDurationMs, framePulse),
                _daubOMeterAnimator.PlayClaspAnimationAsync(LayoutNodesClaspMap, DaubOMeterConstants.ClaspDurationMs, framePulse),
                ProgressView.ShowAnimatedAsync(Progress)))
                .WithTask(() => _daubOMeterAnimator.PlayRotationArrowToTierPointAsync(ProgressView, 0, TierNumber))
                .Run();
        }

        protected override async Task UpdateTierAnimatedAsync(int tier)
        {
            _isTierUpdating = true;
            await base.UpdateTierAnimatedAsync(tier);
            _isTierUpdating = false;
        }

        /// <summary>
        /// The bar is filled to the maximum first. Through the override below, this is text-only
        /// when minimized. After that, the variant of the tier animation matching the current state
        /// plays.
        /// </summary>
        protected override Task PlayUpdateTierAnimationAsync(int tier)
        {
            return new Flow(StopToken, "PlayUpdateTierAnimationFlow")
                .WithTask(() => UpdateProgressAnimatedAsync(DaubOMeterConstants.MaxProgressValue, _isMinimized))
                .WithTask(() => PlayMobileUpdateTierAnimationAsync(tier))
                .Run();
        }

        /// <summary>
        /// The minimized flag lets the view adapt the super-symbol animation to the collapsed bar.
        /// </summary>
        protected override Task PlaySuperSymbolTargetAnimationAsync(int multiplier)
        {
            return ProgressView.PlaySuperSymbolTargetAnimationAsync(multiplier, _isMinimized);
        }

        protected override Task UpdateProgressAnimatedAsync(int toProgress, bool onlyText = false)
        {
            // Если бар свёрнут, то анимацию заполнения бара проигрывать не надо.
            return base.UpdateProgressAnimatedAsync(toProgress, onlyText || _isMinimized);
        }

        #endregion

        #region Methods

        /// <summary>
        /// This is an async void event handler. The guard drops clicks during tier updates rather
        /// than queueing them.
        /// </summary>
        private async void OnViewClicked()
        {
            if (_isTierUpdating)
                return;

            await ToggleProgressAsync();
        }

        private async Task ToggleProgressAsync()
        {
            // The handler stays detached for the whole animation, so repeated taps cannot start
            // overlapping toggles. It is re-attached only after the animation finishes.
            ProgressView.Clicked -= OnViewClicked;
            _isMinimized = !_isMinimized;

            if (_isMinimized)
                await MinimizeAnimatedAsync();
            else
                await MaximizeAnimatedAsync();

            ProgressView.Clicked += OnViewClicked;
        }

        private Task MinimizeAnimatedAsync()
        {
            _daubOMeterSoundPlayer.PlaySound("sound_collapse_mobile");
            // This is not awaited. The top places reappear one after another while the bar hides,
            // and StopToken stops them on teardown.
            _bingoRoomLayoutView.GetView<IRankView>().ShowRankTopPlacesInTurnAsync(StopToken);
            ((IDaubOMeterProgressView)ProgressView).ProgressMarker.Collapse();
            return ProgressView.HideAnimatedAsync();
        }

        private Task MaximizeAnimatedAsync()
        {
            _daubOMeterSoundPlayer.PlaySound("sound_collapse_mobile");
            ((IDaubOMeterProgressView)ProgressView).SetProgress(Progress, false);
            ((IDaubOMeterProgressView)ProgressView).ProgressMarker.Expand();
            return Task.WhenAll(_bingoRoomLayoutView.GetView<IRankView>().HideRankTopPlacesAsync(), ProgressView.ShowAnimatedAsync(Progress));
        }

        private Task PlayMobileUpdateTierAnimationAsync(int tier)
        {
            if (_isMinimized)
                return _daubOMeterAnimator.PlayMobileUpdateTierAnimationMinimizedAsync(ProgressView, TierNumber, tier);

            return _daubOMeterAnimator.PlayMobileUpdateTierAnimationAsync(ProgressView, TierNumber, tier);
        }

        #endregion
    }
}
