/*
 * Binds one stage view model to a table row view. The constructor looks up each named child node
 * and state holder; FindByIdAndVerify is called for every id. SetData then drives all of them from
 * the model: state names, texts, progress, and the shared reward and sticker views borrowed from
 * the views cache. Because those views are shared between rows, they are detached from any current
 * parent before being placed here. The transition and show/hide methods only switch named states
 * and are called by the album component for visible rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PickPack.Album.ViewModels;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Views.Cards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.PickPack.Album
{
    internal  abstract class StageViewBase<TModel>: UiControl , IStageView, IDataView<TModel> 
        where TModel : StageViewModelBase
    {
        private IStageRewardView                 _rewardsView;
        private readonly IControlComponentHolder _stageIndicatorStates;
        private readonly IControlComponentHolder _stageIndicatorContainerStates;
        private readonly IControlComponentHolder _stageRewardsStates;
        private readonly IControlComponentHolder _stageStates;
        private readonly IControlComponentHolder _cardsStates;
        private readonly IControlComponentHolder _newBadgeStates;
        private readonly IControlComponentHolder _animationStates;
        private readonly IControlComponentHolder _indicationStates;
        private readonly ContainerNode           _rewardPlaceholder;
        private readonly IAlbumViewsCache        _viewsCache;
        /// <summary>
        /// These are found by the pattern "card_ph_{0}" starting at index 1. Sticker i goes into
        /// placeholder i, so a stage with more stickers than placeholders throws in SetStickers.
        /// </summary>
        private readonly IReadOnlyList<ContainerNode>         _stickerPlaceholders;
        private readonly IList<IAlbumStickerView>             _stickerViews      = new List<IAlbumStickerView>();
        private readonly ProgressBarNode                      _progressNode;
        private readonly AbstractTextRendererNode             _totalCardsText;
        private readonly AbstractTextRendererNode             _cardsCollectedText;

        protected StageViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager
                              , IAlbumViewsCache viewsCache) : base(rootNode, contentManager)
        {
            _viewsCache         = viewsCache;
            Views               = new[] { rootNode };
            _progressNode       = rootNode.FindByIdAndVerify<ProgressBarNode>("stage_progress");
            _totalCardsText     = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("cards_all_tf");
            _cardsCollectedText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("cards_collected_tf");
            _cardsStates        = rootNode.FindByIdAndVerify<IControlComponentHolder>("cards_cont");
            _stageStates        = rootNode.FindByIdAndVerify<IControlComponentHolder>("stage_cont");
            _stageIndicatorContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("stage_indicator_cont");
            _stageIndicatorStates          = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_cont");
            _rewardPlaceholder  = rootNode.FindByIdAndVerify<ContainerNode>("stage_reward_ph");
            _stageRewardsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("stage_reward_cont");
            _newBadgeStates     = rootNode.FindByIdAndVerify<IControlComponentHolder>("new_badge");
            _animationStates    = rootNode.FindByIdAndVerify<IControlComponentHolder>("animation_cont");
            _indicationStates   = rootNode.FindByIdAndVerify<IControlComponentHolder>("instruction_cont");
            _stickerPlaceholders = rootNode.FindByIndexFormat<ContainerNode>("card_ph_{0}", 1).ToArray();
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(TModel model, int tag = 0)
        {
            // Resets the reward and animation holders first, so states left over from a previous
            // model bound to this recycled view are cleared.
            ResetAnimations();
            if (model.Completed)
            {
                // For example, stage 3 completed with ShowCompleteAnimation and no album animation
                // goes to "stage_3_anim". Once the album animation is on, it goes straight to
                // "stage_3_completed".
                _stageRewardsStates.ToState(
                      model.ShowCompleteAnimation && !model.ShowAlbumCompleteAnimation
                              ? $"stage_{model.Id}_anim"
                              : $"stage_{model.Id}_completed");
            }
            else
            {
                _stageRewardsStates.ToState("show_reward");
                SetRewards(model.Id);    
            }
            // The album-wide animation takes priority over the single-stage one. With neither flag
            // set, the holder stays at "static_cont" from ResetAnimations.
            if (model.ShowAlbumCompleteAnimation)
                _animationStates.ToState("final_anim");
            else if (model.ShowCompleteAnimation)
                _animationStates.ToState("set_complete");
            _stageIndicatorStates.ToState($"icon_{model.Id}");
            _stageStates.ToState(model.Completed ? "completed" : "default");
            // The badge is suppressed while the stage-complete animation plays.
            _newBadgeStates.ToState(model.ContainsNewStickers && !model.ShowCompleteAnimation
                                        ? "static_badge"
                                        : "no_badge");
            _totalCardsText.SetText(model.CardsTotal.ToString());
            _cardsCollectedText.SetText(model.CardsCollected.ToString());
            _progressNode.Numeric.SetValues(0f, model.CardsCollected, model.CardsTotal);
            // New-sticker marks are likewise hidden while ShowCompleteAnimation is set.
            SetStickers(model.Stickers, !model.ShowCompleteAnimation);
        }

        public Task StartOpenAlbumTransitionAsync(CancellationToken token) =>
            _stageIndicatorContainerStates.ToStateAsync("transition_to_album", token);

        public Task StartCloseAlbumTransitionAsync(CancellationToken token) =>
            _stageIndicatorContainerStates.ToStateAsync("transition_to_packs", token);

        public void HideElements(bool animated)
        {
            // Without animation, the cards holder goes straight to "empty" instead of playing
            // "hide_cards".
            _cardsStates.ToState(animated ? "hide_cards" : "empty");
            _indicationStates.ToState("hide_instruction");
        }

        public void ShowElements()
        {
            _cardsStates.ToState("show_cards");
            _indicationStates.ToState("default_instruction");
        }

        /// <summary>
        /// Removes the reward view this instance last added. When the cache has no entry for the
        /// id, TryGetValue leaves _rewardsView null, so the next call skips the removal.
        /// </summary>
        private void SetRewards(int id)
        {
            if (_rewardsView != null)
                _rewardPlaceholder.RemoveChild(_rewardsView);
            if (!_viewsCache.StageRewardsViews.TryGetValue(id, out _rewardsView))
                return;
            // The reward view may still be attached to another row that showed this stage before,
            // so it is detached first.
            if (_rewardsView.HasParent())
                _rewardsView.RemoveFromParent();
            _rewardPlaceholder.AddChild(_rewardsView);
        }

        /// <summary>
        /// Only views this instance added are removed from its placeholders. The loop stops at the
        /// first sticker with no cached view, so it and any later stickers stay empty.
        /// </summary>
        private void SetStickers(IReadOnlyList<StickerModel> stickers, bool withNewIndication)
        {
            for (var i = 0; i < _stickerViews.Count; i++)
                _stickerPlaceholders[i].RemoveChild(_stickerViews[i]);
            _stickerViews.Clear();
            for (var i = 0; i < stickers.Count; i++)
            {
                if (!_viewsCache.StickerViews.TryGetValue(stickers[i].Id, out var stickerView))
                    return;
                // Cached sticker views are shared, so the view is taken out of whatever row held
                // it before being scaled to fit this placeholder.
                stickerView.RemoveFromParentSafe();
                _stickerPlaceholders[i].AddWithScaling(stickerView, StretchMode.Fit);
                stickerView.SetType(stickers[i].IsCollected);
                stickerView.SetNewIndicationState(withNewIndication && stickers[i].IsNew);
                _stickerViews.Add(stickerView);
            }
        }

        private void ResetAnimations()
        {
            _stageRewardsStates.ToState("no_instruction");
            _animationStates.ToState("static_cont");
        }
    }
}
