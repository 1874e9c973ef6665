/*
 * Renders one tier row of a chef tiers map popup and holds the model behind it. The view turns the
 * bound model's position, completion and progress into named visual states and progress bar
 * values. It animates the bars whenever the model raises its progress animation event. The model
 * stores tier data and benefits and exposes events; its trigger methods update flags first and
 * then raise those events for subscribers. SetData must run before any animation can reach the
 * view, because the subscription is made there.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Infra;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    internal class ChefTiersMapPopupContentItemView : UiControl, IDataView<ChefTiersMapPopupContentItemViewModel>, IScrollItem
    {
        /// <summary>
        /// Every player progress bar runs on a 0 to 100 scale, and these two constants set its
        /// bounds.
        /// </summary>
        private const float DefaultPercent = 0.0f;
        private const float CompletedPercent = 100.0f;

        /// <summary>
        /// The root node is the only view this scroll item exposes.
        /// </summary>
        public IReadOnlyList<GameComponent> Views { get; }

        private readonly IControlComponentHolder _backgroundStates;

        private readonly List<ProgressBarNode> _playerProgressNodes;
        private readonly AbstractNode _backgroundNode;
        private readonly IControlComponentHolder _slideTypeStates;
        private readonly IControlComponentHolder _comingSoonTier;

        private ChefTiersMapPopupContentItemViewModel _viewModel;

        public ChefTiersMapPopupContentItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            Views = new[] { rootNode };

            _slideTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("type");

            _backgroundNode = rootNode.FindByIdAndVerify<AbstractNode>("bg");
            // The node with id "bg" is looked up twice: once as a node to measure, and once as a
            // state holder to switch its look.
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg");

            _comingSoonTier = rootNode.FindByIdAndVerify<IControlComponentHolder>("coming_soon_tier");

            // More than one node can share this id, and each one is kept in step with the others.
            // Each bar gets the 0 to 100 range and starts empty until SetData runs.
            _playerProgressNodes = rootNode.FindAllById<ProgressBarNode>("player_progressbar");
            _playerProgressNodes.ForEach(n =>
                                         {
                                             n.Numeric.Min = DefaultPercent;
                                             n.Numeric.Max = CompletedPercent;
                                             n.Numeric.Value = DefaultPercent;
                                         });
        }

        public Size ItemSize => _backgroundNode.BoundingRect.Size();

        public void SetData(ChefTiersMapPopupContentItemViewModel model, int tag = 0)
        {
            // Unhooks the previous model so that its animations no longer drive this view once it
            // is rebound. On the first call there is nothing to unhook.
            if (_viewModel != null)
            {
                _viewModel.ProgressAnimationTriggered -= OnProgressAnimationTriggered;
            }
            _viewModel = model;
            _viewModel.ProgressAnimationTriggered += OnProgressAnimationTriggered;

            // Only the item at index 0 gets the "first" slide type.
            _slideTypeStates.ToState(model.PositionIndex == 0 ? "first" : "default");
            // IsLastItem is checked first, so a lone item at index 0 that is also last gets
            // "big_last". A first item that is not last gets "big_first", and every middle item
            // gets "small".
            if (model.PositionIndex == 0 || model.IsLastItem)
            {
                _backgroundStates.ToState(model.IsLastItem ? "big_last" : "big_first");
            }
            else
            {
                _backgroundStates.ToState("small");
            }

            // Sets the progress at once with no animation, so rebinding shows the model's current
            // value.
            _playerProgressNodes.ForEach(n => n.Numeric.Value = model.Progress);

            // The coming-soon marker shows only on the last item: "show_active" once its tier is
            // completed, "show_inactive" before that. Every other item hides it.
            var comingSoonTierState = model.IsTierCompleted
                ? "show_active"
                : "show_inactive";
            _comingSoonTier.ToState(model.IsLastItem ? comingSoonTierState : "hidden");
        }

        /// <summary>
        /// Builds a new animator on the frame pulse for each trigger. Each frame it pushes the
        /// interpolated value to every bar; for example, 20 to 60 over 500 ms gives about 40
        /// halfway through. Because the method is async void, the caller cannot await it.
        /// </summary>
        private async void OnProgressAnimationTriggered(ChefTierMapProgressAnimationModel animationModel)
        {
            var animator = new Animator(Content.GetFramePulse());
            animator.LinearInterpolation(animationModel.AnimationDurationMs,
                                         animationModel.StartProgress,
                                         animationModel.EndProgress,
                                         p => _playerProgressNodes.ForEach(n => n.Numeric.Value = p));

            await animator.AnimateAsync();
        }
    }

    internal class ChefTiersMapPopupContentItemViewModel : ChefTiersMapProgressViewModel
    {
        public readonly Domain.Models.ChefTierModel Tier;
        public readonly int PositionIndex;
        public readonly bool IsLastItem;
        public readonly bool IsTierLevelUpMode;

        public readonly SimpleTableModel<ChefTiersMapPopupTierBenefitViewModel> Benefits;

        private bool _shouldShowGlow;

        /// <summary>
        /// Each event starts with a no-op handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event Action<int> TierButtonClicked = _ => { };
        public event Action<int> ProgressLightSwipeStarted = _ => { };
        public event Action IdleAnimationsTriggered = () => { };
        public event Action CurrentTierLevelUpAnimationTriggered = () => { };
        public event Action CurrentTierLevelUpAnimationEnded = () => { };
        public event Action BenefitsTooltipVisibilityChangeTriggered = () => { };
        public event Action NextTierLevelUpAnimationTriggered = () => { };
        public event Action GlowStateChanged = () => { };

        public ChefTiersMapPopupContentItemViewModel(Domain.Models.ChefTierModel tierModel,
                                                     int positionIndex,
                                                     float progress,
                                                     bool isTierCompleted,
                                                     bool isLastItem,
                                                     bool isTierLevelUpMode,
                                                     ChefTiersMapPopupTierBenefitViewModel[] benefits,
                                                     bool shouldShowGlow)
        {
            Tier = tierModel;
            PositionIndex = positionIndex;
            Progress = progress;
            IsTierCompleted = isTierCompleted;
            IsLastItem = isLastItem;
            IsTierLevelUpMode = isTierLevelUpMode;
            // The setter raises GlowStateChanged here too, but at this point only the no-op
            // handler is attached.
            ShouldShowGlow = shouldShowGlow;

            // Null benefits mean no tooltip, and Benefits then stays null.
            IsBenefitsTooltipVisible = benefits != null;

            if (IsBenefitsTooltipVisible)
            {
                // Hooks each benefit to the level-up event, so one call to
                // TriggerCurrentTierLevelUp reaches every benefit.
                benefits.ForEach(b => CurrentTierLevelUpAnimationTriggered += b.TriggerCurrentTierLevelUpAnimation);
                // The table is sized from benefits.Length and 1 and filled top to bottom, then
                // left to right.
                Benefits = new SimpleTableModel<ChefTiersMapPopupTierBenefitViewModel>(benefits.Length,
                                                                                      1,
                                                                                      benefits,
                                                                                      TableFillType.TopToBottomLeftToRight);
            }
        }

        public bool IsTierCompleted { get; private set; }
        public bool IsBenefitsTooltipVisible { get; private set; }

        /// <summary>
        /// The setter raises GlowStateChanged on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool ShouldShowGlow
        {
            get => _shouldShowGlow;
            set
            {
                _shouldShowGlow = value;
                GlowStateChanged();
            }
        }

        public void RaiseTierButtonClicked() => TierButtonClicked(Tier.Id);

        /// <summary>
        /// The glow is set first, so GlowStateChanged handlers still see the old IsTierCompleted.
        /// Level-up handlers run last and see both flags set to true.
        /// </summary>
        public void TriggerCurrentTierLevelUp()
        {
            ShouldShowGlow = true;
            IsTierCompleted = true;
            CurrentTierLevelUpAnimationTriggered();
        }

        /// <summary>
        /// Only hides the tooltip; nothing in this class makes it visible again.
        /// </summary>
        public void TriggerHideBenefitsTooltip()
        {
            IsBenefitsTooltipVisible = false;
            BenefitsTooltipVisibilityChangeTriggered();
        }

        public void TriggerNextTierLevelUpAnimation() => NextTierLevelUpAnimationTriggered();

        public void TriggerIdleAnimations() => IdleAnimationsTriggered();

        public void RaiseCurrentTierLevelUpAnimationEnded() => CurrentTierLevelUpAnimationEnded();

        /// <summary>
        /// Passes the row's position index, unlike RaiseTierButtonClicked, which passes the tier
        /// id.
        /// </summary>
        public void RaiseLightSwipeStarted() => ProgressLightSwipeStarted(PositionIndex);
    }
}
