/*
 * Builds a popup's status area from three child components: a widget, a status boost and an
 * indicator. Each is made by a caller-supplied factory on containers found under the root. Show
 * and ShowAnimatedAsync first push the three models into the children and then move the "prs"
 * holder to "show" or "show_delayed". PlayStatusBoostAnimationAsync runs the children's animations
 * in one Flow and sets the model's IsChangeStatusAnimationShown flag. Hide resets the children
 * before hiding the whole block.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets.Nodes;
using BB.Features.Store.Models;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using Monosyne.Components;
using BB.MonosyneExt.Utils;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public class PrsComponent : IPrsComponent, IDisposable
    {
        private readonly IPrsWidgetComponent _prsWidgetComponent;
        private readonly IStatusBoostComponent _statusBoostComponent;
        private readonly IPrsIndicatorComponent _prsIndicatorComponent;

        private readonly Monosyne.Scene.Components.IControlComponentHolder _prsStates;
        
        /// <summary>
        /// Both ScalableNodes get these arrays together. Entry 0 pairs scale 0.67 with ratio 4/3
        /// and entry 1 pairs 0.67 with 3/2, so both corner placeholders share the same settings.
        /// </summary>
        private readonly float[] _scales = {0.67f, 0.67f};
        private readonly float[] _ratios = {4f / 3f, 3f / 2f};
                
        public PrsComponent(Monosyne.Scene.V3.ContainerNode rootNode, 
            Func<Monosyne.Scene.V3.ContainerNode, IPrsWidgetComponent> prsWidgetFactory,
            Func<Monosyne.Scene.V3.ContainerNode, IStatusBoostComponent> statusBoostFactory, 
            Func<Monosyne.Scene.V3.ContainerNode, IPrsIndicatorComponent> prsIndicatorFactory)
        {
            _prsStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("prs");

            var prsIndicatorContainer = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.ContainerNode>("bottom_right_ph");
            var prsIndicatorScalableNode = new ScalableNode(rootNode.Game, _scales, _ratios);
            prsIndicatorContainer.WrapWithNode(() => prsIndicatorScalableNode);

            var statusBoostContainer = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.ContainerNode>("bottom_left_ph");
            var statusBoostScalableNode = new ScalableNode(rootNode.Game, _scales, _ratios);
            statusBoostContainer.WrapWithNode(() => statusBoostScalableNode);

            // The widget and the status boost are both built on the bottom-left placeholder, so
            // their ids are searched in the same wrapped container. Only the indicator uses the
            // bottom-right one.
            _prsWidgetComponent = prsWidgetFactory(statusBoostContainer);
            _statusBoostComponent = statusBoostFactory(statusBoostContainer);
            _prsIndicatorComponent = prsIndicatorFactory(prsIndicatorContainer);
        }

        /// <summary>
        /// Subscriptions go straight to the status boost child, so that child, not this class,
        /// holds the handlers.
        /// </summary>
        public event Action StatusBoostExpired
        {
            add => _statusBoostComponent.Expired += value;
            remove => _statusBoostComponent.Expired -= value;
        }

        public void Show(PrsInfoModel prsInfoModel, StatusBoostModel statusBoostModel, TabPrsIndicatorModel tabPrsIndicatorModel)
        {
            ShowComponents(prsInfoModel, statusBoostModel, tabPrsIndicatorModel);
            _prsStates.ToState("show");
        }

        /// <summary>
        /// Returns the task of the "show_delayed" transition, so awaiting it waits for that state
        /// change. The children are filled synchronously before the transition starts.
        /// </summary>
        public Task ShowAnimatedAsync(PrsInfoModel prsInfoModel, StatusBoostModel statusBoostModel, TabPrsIndicatorModel tabPrsIndicatorModel,
                                      CancellationToken token)
        {
            ShowComponents(prsInfoModel, statusBoostModel, tabPrsIndicatorModel);
            return _prsStates.ToStateAsync("show_delayed", token);
        }

        public Task PlayStatusBoostAnimationAsync(StatusBoostModel statusBoostModel, CancellationToken token)
        {
            if (statusBoostModel.NeedToShowChangeStatusAnimation)
            {
                // The flag is set before the flow runs, so the animation counts as shown even if
                // the token cancels it partway. When no animation is needed, a completed task is
                // returned and the model is left untouched.
                statusBoostModel.IsChangeStatusAnimationShown = true;

                // Steps run in this order: blinks, then the indicator rotation is paused, then the
                // change-state animation (only when HasPreviousTier is true), then sparkles, and
                // finally the rotation is resumed.
                var flow = new Flow(token, nameof(PlayStatusBoostAnimationAsync))
                           .WithTask(() => _statusBoostComponent.PlayBlinkAnimationsAsync(token))
                           .WithVoid(() => _prsIndicatorComponent.PauseRotateAnimation())

                           .WithTask(() => _prsWidgetComponent.PlayChangeStateAnimAsync(token), condition: statusBoostModel.HasPreviousTier)
                           .WithTask(() => _prsWidgetComponent.PlaySparkleAnimAsync(token))
                           
                           .WithVoid(() => _prsIndicatorComponent.ResumeRotateAnimation());

                return flow.Run().WithFastCancellationSafe(token);
            }

            return Task.CompletedTask;
        }

        public void Hide()
        {
            _statusBoostComponent.Hide();
            _prsIndicatorComponent.Hide();
            _prsStates.ToState("hide");
        }

        public void Dispose()
        {
            _statusBoostComponent.Dispose();
        }
        
        /// <summary>
        /// Each child is shown or hidden from its own model: an empty info model hides the widget,
        /// and an inactive indicator or boost model hides that part. The previous tier is applied
        /// last, and only when a change animation is pending and a previous tier exists. Because it
        /// comes after the widget's Show, its "old" states are not overwritten by "show".
        /// </summary>
        private void ShowComponents(PrsInfoModel prsInfoModel, StatusBoostModel statusBoostModel, TabPrsIndicatorModel tabPrsIndicatorModel)
        {
            if (!prsInfoModel.IsEmpty)
            {
                _prsWidgetComponent.Show(prsInfoModel);
            }
            else
            {
                _prsWidgetComponent.Hide();
            }
            
            if (tabPrsIndicatorModel.IsActive)
            {
                _prsIndicatorComponent.Show(tabPrsIndicatorModel);
            }
            else
            {
                _prsIndicatorComponent.Hide();
            }

            if (statusBoostModel.IsActive)
            {
                _statusBoostComponent.Show(statusBoostModel);
            }
            else
            {
                _statusBoostComponent.Hide();
            }

            if (statusBoostModel.NeedToShowChangeStatusAnimation && statusBoostModel.HasPreviousTier)
            {
                _prsWidgetComponent.SetPreviousPrsInfo(statusBoostModel.PreviousTier);
            }
        }
    }
}
