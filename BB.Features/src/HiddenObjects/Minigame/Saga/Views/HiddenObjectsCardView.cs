/*
 * Level card in the hidden-objects saga that drives named states and text nodes found by id in a
 * prefab tree. The constructor looks up every node once and keeps it in a readonly field. It also
 * forwards the buy button's click to the card's own Clicked event. Setters switch states
 * synchronously, while the Async methods return tasks that complete when a state transition or
 * action sequence finishes. One postcard view is kept at a time, and a new one replaces and
 * permanently removes the previous one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    internal class HiddenObjectsCardView : UiControl,
                                           IHiddenObjectsCardView
    {
        /// <summary>
        /// FindAllById returns every node with the id "tf_title", and SetTitle writes the same text
        /// to all of them.
        /// </summary>
        private readonly List<AbstractTextRendererNode> _titleTextNodes;
        private readonly ContainerNode _postcardPlaceholder;
        private readonly IControlComponentHolder _statusStates;
        private readonly IControlComponentHolder _difficultyStates;
        private readonly AbstractTextRendererNode _itemCountTextNode;
        private readonly AbstractTextRendererNode _priceTextNode;
        private readonly IControlComponentHolder _buyButtonStates;
        /// <summary>
        /// Separate holder on the button's container, which only toggles visibility; the button's
        /// own states are in _buyButtonStates.
        /// </summary>
        private readonly IControlComponentHolder _buyButtonVisibilityStates;
        private readonly IControlComponentHolder _animationStates;

        /// <summary>
        /// Initialised to an empty delegate so the forwarding lambda in the constructor can invoke
        /// it without a null check.
        /// </summary>
        public event Action Clicked = () => { };

        public HiddenObjectsCardView(ContainerNode rootNode,
                                     IHierarchicContentManager contentManager,
                                     InputManager inputManager)
            : base(rootNode, contentManager)
        {
            _titleTextNodes =
                rootNode.FindAllById<AbstractTextRendererNode>("tf_title");
            _postcardPlaceholder =
                rootNode.FindByIdAndVerify<ContainerNode>("postcard_ph");

            _statusStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("level_status");
            _difficultyStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("level_difficulty");

            _itemCountTextNode =
                rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_items");
            _priceTextNode =
                rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_value");
            _buyButtonStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_level_value");
            _buyButtonVisibilityStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_level_value_cont");

            _animationStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_control");

            RewardsComponent =
                rootNode.FindAndWrapWithVisibleRewardsComponent("rewards");

            // The same id "no_balance_tooltip" is looked up twice, once as the container and once
            // as its state holder.
            NoBalanceTooltipComponent =
                new TooltipComponent(inputManager,
                                     rootNode.FindByIdAndVerify<ContainerNode>("no_balance_tooltip"),
                                     rootNode.FindByIdAndVerify<IControlComponentHolder>("no_balance_tooltip"));

            // Only the buy button raises Clicked; other taps on the card are not wired here.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_level_value").Clicked += () => Clicked();
        }

        public IVisibleRewardsComponent RewardsComponent { get; }

        public ITooltipComponent NoBalanceTooltipComponent { get; }

        public void SetTitle(string title)
        {
            _titleTextNodes.SetText(title);
        }

        /// <summary>
        /// Jumps straight to the resting state for the status, for example Completed selects
        /// "completed"; values outside the enum throw ArgumentOutOfRangeException.
        /// </summary>
        public void SetStatus(LevelStatus status)
        {
            string GetStatusState()
            {
                switch (status)
                {
                    case LevelStatus.Locked:
                        return "locked";
                    case LevelStatus.Active:
                        return "active";
                    case LevelStatus.Completed:
                        return "completed";
                    default:
                        throw new ArgumentOutOfRangeException(nameof(status), status, null);
                }
            }

            _statusStates.ToState(GetStatusState());
        }

        /// <summary>
        /// Plays the transition into a status, with Active mapping to "to_active" and Completed to
        /// "to_completed". Locked throws NotSupportedException because it has no transition state.
        /// </summary>
        public Task SetStatusAsync(LevelStatus status)
        {
            string GetStatusChangeState()
            {
                switch (status)
                {
                    case LevelStatus.Locked:
                        throw new NotSupportedException();
                    case LevelStatus.Active:
                        return "to_active";
                    case LevelStatus.Completed:
                        return "to_completed";
                    default:
                        throw new ArgumentOutOfRangeException(nameof(status), status, null);
                }
            }

            return _statusStates.ToStateAsync(GetStatusChangeState());
        }

        /// <summary>
        /// The state name is built from the number, so difficulty 3 with isExclusive true gives
        /// "difficulty_3_exclusive". The prefab must define a state for every combination passed
        /// in.
        /// </summary>
        public void SetDifficulty(int difficulty,
                                  bool isExclusive)
        {
            _difficultyStates.ToState(isExclusive
                                          ? $"difficulty_{difficulty}_exclusive"
                                          : $"difficulty_{difficulty}");
        }

        public void SetItemsCount(int count)
        {
            _itemCountTextNode.SetText(count.ToString());
        }

        public void SetPrice(int price,
                             bool isSale)
        {
            // Sale prices use the "up2" button state and regular prices use "up".
            _buyButtonStates.ToState(isSale ? "up2" : "up");
            _priceTextNode.SetText(price.ToCommaSeparatedString());
        }

        public void SetBuyButtonVisibility(bool isVisible)
        {
            _buyButtonVisibilityStates.ToState(isVisible ? "show" : "default");
        }

        /// <summary>
        /// Runs one action sequence on the price text, driven by the button states' FramePulse and
        /// cancellable through the token. First, the "reduce" state plays while the label counts
        /// linearly from oldPrice to newPrice over that state's duration. For example, 500 to 300
        /// ends on 300 just as "reduce" completes. Then the "low_price" state plays, and the task
        /// completes after that.
        /// </summary>
        public Task ReducePriceAsync(int oldPrice,
                                     int newPrice,
                                     CancellationToken token)
        {
            return _priceTextNode.StartActionAsync(new Sequence(
                                                       new Parallel(
                                                           _buyButtonStates.ChangeStateAndWait("reduce"),
                                                           new AnimateTextLabelIntValueAction(
                                                               _priceTextNode,
                                                               oldPrice,
                                                               newPrice,
                                                               _buyButtonStates.FindStateDuration("reduce"),
                                                               MathHelper.LinearIntInterpolationDelegate)),
                                                       _buyButtonStates.ChangeStateAndWait("low_price")),
                                                   _buyButtonStates.FramePulse,
                                                   token);
        }

        /// <summary>
        /// Any earlier postcard is removed first, so at most one view is in the placeholder.
        /// </summary>
        public void SetPostcardView(IContentView view)
        {
            ClearPostcardView();

            _postcardView = view;
            // The view is scaled to fit the placeholder.
            _postcardPlaceholder.AddWithScaling(view, StretchMode.Fit);
        }

        /// <summary>
        /// The null check makes repeated calls a no-op.
        /// </summary>
        public void ClearPostcardView()
        {
            if (_postcardView != null)
            {
                _postcardPlaceholder.RemoveChild(_postcardView, ComponentRemoveMode.PermanentRemove);
                _postcardView = null;
            }
        }

        /// <summary>
        /// isEntering true selects "exit_anim" and false selects "enter_anim".
        /// </summary>
        public Task AnimateLevelAsync(bool isEntering)
        {
            return _animationStates.ToStateAsync(isEntering ? "exit_anim" : "enter_anim");
        }

        /// <summary>
        /// The sale price blinks with "anim2" and the regular price with "anim".
        /// </summary>
        public Task BlinkPriceAsync(bool isSale)
        {
            return _buyButtonStates.ToStateAsync(isSale ? "anim2" : "anim");
        }

        /// <summary>
        /// The view currently in the placeholder, kept so ClearPostcardView can remove it; null
        /// when none is shown.
        /// </summary>
        private IContentView _postcardView;
    }
}
