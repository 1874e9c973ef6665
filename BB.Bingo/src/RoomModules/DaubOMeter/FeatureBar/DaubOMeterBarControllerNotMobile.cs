/*
 * Shows the DaubOMeter progress bar on non-mobile layouts as an item in the top rank panel, added
 * and removed through the injected layout strategy. There is no minimize state, so fill and tier
 * animations always use their full, expanded form. The progress marker is expanded only once there
 * is progress: at show time if Progress is above 0, or on the first update that moves it up from
 * 0.
 */
using System.Threading.Tasks;
using Core.Utils;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using System;
using BB.Bingo.Room.Common.Events;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar
{
    internal class DaubOMeterBarControllerNotMobile : DaubOMeterBarControllerBase
    {
        public DaubOMeterBarControllerNotMobile(
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator eventAggregator,
            IDaubOMeterAnimator daubOMeterAnimator,
            IDaubOMeterViewsFactory daubOMeterViewsFactory,
            IDaubOMeterInfoProvider daubOMeterModuleInfoProvider,
            IDaubOMeterRewardsTableViewFactory rewardsTableViewFactory,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IPromosManager promosManager,
            ITopRankAddingItemStrategy topRankAddingItemStrategy
        ) :
            base(layoutView, eventAggregator, daubOMeterAnimator, daubOMeterViewsFactory, daubOMeterModuleInfoProvider, 
                rewardsTableViewFactory, modsSoundPlayerProvider, promosManager)
        {
            _topRankAddingItemStrategy = topRankAddingItemStrategy;
            _daubOMeterSoundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.DaubOMeter);
            _layoutView = layoutView;
            _daubOMeterAnimator = daubOMeterAnimator;
        }

        #region Fields

        private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;
        private readonly IBingoSoundPlayer _daubOMeterSoundPlayer;
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly IDaubOMeterAnimator _daubOMeterAnimator;

        /// <summary>
        /// The model is created in AddProgressView and kept so that RemoveProgressView removes that
        /// same panel item. It is null before the first add.
        /// </summary>
        private RankPanelItemModel _barItemModel;

        #endregion

        #region DaubOMeterBarControllerBase methods

        protected override void AddProgressView()
        {
            _barItemModel = new RankPanelItemModel(ProgressView, TopRankPanelPriority.RoomModuleItem);
            _topRankAddingItemStrategy.AddItemToLayout(_barItemModel);
        }

        protected override void RemoveProgressView()
        {
            _topRankAddingItemStrategy.RemoveItemFromLayout(_barItemModel);
            // The returned task is not awaited, so removal completes before the top places finish
            // reappearing.
            _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
        }

        protected override Task ShowViewAnimatedAsync()
        {
            // At zero progress the marker stays collapsed here. The UpdateProgressAnimatedAsync
            // override expands it later, for example on a change from 0 to 5.
            if (Progress > 0)
                ((IDaubOMeterProgressView)ProgressView).ProgressMarker.Expand();

            // The steps run in order: show the bar at the current Progress, play the tier sound,
            // then rotate the arrow from tier point 0 to TierNumber.
            return new Flow(StopToken, "ShowViewAnimatedFlow")
                .WithTask(() => ProgressView.ShowAnimatedAsync(Progress))
                .WithVoid(() => _daubOMeterSoundPlayer.PlaySound("sound_next_tier"))
                .WithTask(() => ((IDaubOMeterProgressView)ProgressView).RotateArrowToTierPointAsync(0, TierNumber))
                .Run();
        }

        protected override Task PlayUpdateTierAnimationAsync(int tier)
        {
            // The bar is filled to MaxProgressValue with the full animation before the default
            // tier change animation moves from TierNumber to the new tier.
            return new Flow(StopToken, "PlayUpdateTierAnimationFlow")
                .WithTask(() => UpdateProgressAnimatedAsync(DaubOMeterConstants.MaxProgressValue))
                .WithTask(() => _daubOMeterAnimator.PlayDefaultUpdateTierAnimationAsync(ProgressView, TierNumber, tier))
                .Run();
        }

        protected override Task UpdateProgressAnimatedAsync(int toProgress, bool onlyText = false)
        {
            // В не мобильной версии, проигрываем анимацию progress marker-а с нулевого прогресса.
            if (Progress == 0 && toProgress > 0)
                ((IDaubOMeterProgressView) ProgressView).ProgressMarker.Expand();

            return base.UpdateProgressAnimatedAsync(toProgress, onlyText);
        }

        protected override Task PlaySuperSymbolTargetAnimationAsync(int multiplier)
        {
            // False is passed because this layout has no minimized bar.
            return ProgressView.PlaySuperSymbolTargetAnimationAsync(multiplier, false);
        }

        #endregion
    }
}
