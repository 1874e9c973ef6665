/*
 * Tutorial tooltip that shows at a world position and lets a caller await it. ShowAndWaitAsync
 * creates a fresh completion source and starts the show. The task completes when the "bounce_in"
 * animation on the tutorial states node reaches "none", or when the tooltip is hidden after being
 * shown, whichever comes first. While visible, the content node is scaled for the current display
 * mode, and its earlier scale is restored afterwards.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Features.Teams.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Teams.Tutorial.Views
{
    public class TeamRuleTooltip : OneWayTooltip, ITeamRuleTooltip
    {
        private readonly ControlNode _tooltipStates;
        private bool _isShown;
        private TaskCompletionSource<Unit> _completionSource;

        public TeamRuleTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _tooltipStates = rootNode.FindByIdAndVerify<ControlNode>("tutorial_states");
        }

        public async Task ShowAndWaitAsync(ContainerNode node, Vector2D position)
        {
            _completionSource = new TaskCompletionSource<Unit>();
            ShowInternal(node, position);
            await _completionSource.Task;
        }

        protected override void OnShow()
        {
            base.OnShow();
            _isShown = true;
        }

        protected override void OnHide()
        {
            base.OnHide();
            // The flag limits completion to a hide that follows a show, and TrySetResult makes a
            // second completion harmless.
            if (_isShown)
            {
                _completionSource?.TrySetResult(Unit.Nothing);
                _isShown = false;
            }
        }

        protected override Rectangle GetBoundingRect()
        {
            return _tooltipStates.BoundingRect;
        }

        private async void ShowInternal(ContainerNode node, Vector2D position)
        {
            // The scale override lasts until the animation has ended, because the using block
            // spans the await.
            using (WithScaleNode(Content))
            {
                ShowInWorldPosition(node, position);
                _tooltipStates.ToState("bounce_in");
                await _tooltipStates.WaitForStateAsync("none", WaitForStateCondition.EndsAsAbsolute);
                _completionSource?.TrySetResult(Unit.Nothing);
            }
        }
        
        private IDisposable WithScaleNode(AbstractNode node)
        {
            // The current scale is captured before the override so the returned disposable can put
            // it back.
            var currentScale = node.TransformModel.Scale;
            var scaleCalculator = new Scaler(TeamUtils.Scales, TeamUtils.AspectRatios);
            var scale = scaleCalculator.CalculateScale(Game.GameView.CurrentDisplayMode);
            node.TransformModel.Scale = scale;
            return new DisposableSource(() => { node.TransformModel.Scale = currentScale; });
        }
    }
}
