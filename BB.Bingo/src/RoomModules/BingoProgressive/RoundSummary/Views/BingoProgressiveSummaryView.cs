/*
 * Round-summary part for bingo progressive. It shows bingo and point counts, a progress bar, start
 * and end progress item views, and milestone, jackpot and promo reward views in their
 * placeholders. One component holder, "item_summary", switches between the progress,
 * extra_progress, milestone_N, promo and jackpot states. The "start_progress" content event raises
 * ProgressShown. The reward and progress item setters remember each view they add, so the clear
 * methods can remove those views later. The milestone and jackpot state methods store the world
 * position of their reward placeholder, and both fly-reward point queries return that position.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.RoundSummary.Views
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Bingo.RoomBasis.RoundSummary.Common;
    using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
    using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
    using BB.Features.Utils;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Utils;
    using Monosyne;
    using Monosyne.Assets;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    internal class BingoProgressiveSummaryView : RoundSummaryPartialViewBase, IBingoProgressiveSummaryView
    {
        /// <summary>
        /// Starts as an empty delegate, so the "start_progress" handler can invoke it without a
        /// null check.
        /// </summary>
        public event Action ProgressShown = () => { };

        private readonly IControlComponentHolder _componentHolder;

        private readonly AbstractTextRendererNode _bingoText;
        private readonly AbstractTextRendererNode _pointsText;
        private readonly AbstractTextRendererNode _jackpotTextNode;
        private readonly AbstractTextRendererNode _milestoneTextNode;
        private readonly ContainerNode _milestoneRewardPlaceholder;
        private readonly ContainerNode _jackpotRewardPlaceholder;
        private readonly ContainerNode _startProgressItemHolder;
        private readonly ContainerNode _endProgressItemHolder;
        private readonly ContainerNode _promoRewardPlaceholder;
        /// <summary>
        /// Every node with the id "promo_label" is collected. SetPromoState switches all of them to
        /// the same state.
        /// </summary>
        private readonly IReadOnlyCollection<IControlComponentHolder> _promoLabelComponentHolders;

        /// <summary>
        /// Vector2D.Zero until a milestone or jackpot state change completes. Fly-point queries
        /// made earlier get the zero vector.
        /// </summary>
        private Vector2D _rewardPosition = Vector2D.Zero;

        private IContentView _milestoneRewardView;
        private IContentView _promoRewardView;
        private IContentView _jackpotRewardView;
        private IContentView _endProgressItemView;
        private IContentView _startProgressItemView;

        public BingoProgressiveSummaryView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _componentHolder = rootNode.FindById<IControlComponentHolder>("item_summary");

            _bingoText = rootNode.FindById<AbstractTextRendererNode>("bingos_tf");
            _pointsText = rootNode.FindById<AbstractTextRendererNode>("points_tf");
            ProgressBar = rootNode.FindById<ProgressBarNode>("progressBar");

            _startProgressItemHolder = rootNode.FindById<ContainerNode>("start_reward_ph");
            _endProgressItemHolder = rootNode.FindById<ContainerNode>("end_reward_ph");

            _jackpotTextNode = rootNode.FindById<AbstractTextRendererNode>("jackpot_text");
            _jackpotRewardPlaceholder = rootNode.FindById<ContainerNode>("jackpot_reward_ph");

            _milestoneTextNode = rootNode.FindById<AbstractTextRendererNode>("milestone_reward_tf");
            _milestoneRewardPlaceholder = rootNode.FindById<ContainerNode>("milestone_reward_ph");

            _promoRewardPlaceholder = rootNode.FindById<ContainerNode>("promo_ph");
            _promoLabelComponentHolders = rootNode.FindAllById<IControlComponentHolder>("promo_label");

            rootNode.AddEventHandler("start_progress", e => ProgressShown());
        }

        public ProgressBarNode ProgressBar { get; }

        public void SetPromoState(bool active)
        {
            var state = active ? "on" : "off";
            _promoLabelComponentHolders.ForEach(c => c.ToState(state));
        }

        /// <summary>
        /// The text defaults to empty. The placeholder's bounds are recalculated after the text is
        /// set and before the view is scaled into it.
        /// </summary>
        public void SetMilestoneReward(IContentView view, string text = "")
        {
            _milestoneTextNode.TextRenderer.Text = text;
            _milestoneRewardPlaceholder.CalculateBounds();
            _milestoneRewardPlaceholder.AddWithScaling(view);
            _milestoneRewardView = view;
        }

        public void SetPromoReward(IContentView view)
        {
            // Unlike the milestone and jackpot rewards, the promo placeholder is widened
            // horizontally to fit the view.
            _promoRewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
            _promoRewardView = view;
        }

        public void SetJackpotReward(IContentView view, string text = "")
        {
            _jackpotTextNode.TextRenderer.Text = text;
            _jackpotRewardPlaceholder.CalculateBounds();
            _jackpotRewardPlaceholder.AddWithScaling(view);
            _jackpotRewardView = view;
        }

        /// <summary>
        /// Removes each reward view that has been set. The stored references are kept, and the
        /// views are not disposed here.
        /// </summary>
        public void ClearReward()
        {
            if (_jackpotRewardView != null)
            {
                _jackpotRewardPlaceholder.RemoveChild(_jackpotRewardView);
            }
            if (_milestoneRewardView != null)
            {
                _milestoneRewardPlaceholder.RemoveChild(_milestoneRewardView);
            }
            if (_promoRewardView != null)
            {
                _promoRewardPlaceholder.RemoveChild(_promoRewardView);
            }
        }

        public void SetEndProgressItemView(IContentView view)
        {
            _endProgressItemHolder.AddChild(view);
            _endProgressItemView = view;
        }

        public void SetStartProgressItemView(IContentView view)
        {
            _startProgressItemHolder.AddChild(view);
            _startProgressItemView = view;
        }

        /// <summary>
        /// Removes the start and end progress item views that have been set. The references are
        /// kept and the views are not disposed.
        /// </summary>
        public void ClearProgressItemsViews()
        {
            if (_startProgressItemView != null)
            {
                _startProgressItemHolder.RemoveChild(_startProgressItemView);
            }
            if (_endProgressItemView != null)
            {
                _endProgressItemHolder.RemoveChild(_endProgressItemView);
            }
        }

        public void ShowProgress()
        {
            _componentHolder.ToState("progress");
        }

        public void ShowExtraProgress()
        {
            _componentHolder.ToState("extra_progress");
        }

        /// <summary>
        /// The type is appended to the state name; for example, 2 selects "milestone_2". The
        /// position is read after the state change completes, so it reflects where the placeholder
        /// sits in that state.
        /// </summary>
        public async Task ShowMilestoneStateAsync(int type)
        {
            await _componentHolder.ToStateAsync($"milestone_{type}");
            _rewardPosition = _milestoneRewardPlaceholder.Parent.CalculateLocalToWorld(_milestoneRewardPlaceholder.TransformModel.Position);
        }

        /// <summary>
        /// Leaves _rewardPosition unchanged, so fly points keep the last milestone or jackpot
        /// position.
        /// </summary>
        public Task ShowPromoStateAsync()
        {
            return _componentHolder.ToStateAsync("promo");
        }

        public async Task ShowJackpotStateAsync()
        {
            await _componentHolder.ToStateAsync("jackpot");
            _rewardPosition = _jackpotRewardPlaceholder.Parent.CalculateLocalToWorld(_jackpotRewardPlaceholder.TransformModel.Position);
        }

        public void SetPointsAmount(int amount) => _pointsText.TextRenderer.Text = amount.ToCommaSeparatedString();

        public void SetBingosAmount(int amount) => _bingoText.TextRenderer.Text = amount.ToString();

        /// <summary>
        /// The bar's minimum is always set to 0.
        /// </summary>
        public void SetProgress(int value, int maxValue) => ProgressBar.Numeric.SetValues(0, value, maxValue);

        /// <summary>
        /// Returns true for every reward type, with the last stored reward position.
        /// </summary>
        public bool TryGetFlyRewardStartPoint(BB.Features.Models.Rewards.RewardType type, out Vector2D point)
        {
            point = _rewardPosition;
            return true;
        }

        /// <summary>
        /// Sets the same stored position as the start point but always returns false, whatever the
        /// reward type.
        /// </summary>
        public bool TryGetFlyRewardAnouncePoint(BB.Features.Models.Rewards.RewardType type, out Vector2D point)
        {
            point = _rewardPosition;
            return false;
        }
    }
}
