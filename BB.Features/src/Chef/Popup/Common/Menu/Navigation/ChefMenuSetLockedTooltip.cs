/*
 * Tooltip shown next to a locked category set button. DefineSetModel picks the icon state for the
 * set, and ShowAsync places the tooltip at a world position and starts a hide timer. The returned
 * task completes when the timer runs out or is cancelled. Hiding cancels the pending timer, so a
 * hidden tooltip is not hidden again by its old timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
    internal class ChefMenuSetLockedTooltip : OneWayTooltip, IChefMenuSetLockedTooltip
    {
        #region FIELDS

        /// <summary>
        /// Seconds the tooltip stays up before hiding itself.
        /// </summary>
        private const int HideTimeoutSeconds = 3;
        private readonly IControlComponentHolder _mainStates;
        private readonly AbstractButtonNode _tooltipButton;
        private readonly ITaskService _taskService;
        /// <summary>
        /// Replaced on each showing; OnHide cancels the one belonging to the current showing.
        /// </summary>
        private CancellationTokenSource _hideTimeoutCts;

        #endregion

        #region CTORS

        public ChefMenuSetLockedTooltip(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager,
            ITaskService taskService)
            : base(rootNode, contentManager, inputManager)
        {
            _mainStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_states");
            _tooltipButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_tooltip");
            _taskService = taskService;
            // Touches are not set to hide the tooltip; the timer or an explicit Hide closes it
            // instead.
            HideOnTouchSettings = TooltipTouchType.None;
        }

        #endregion
        
        #region METHODS

        public Task ShowAsync(ContainerNode node, Vector2D worldPosition, CancellationToken token)
        {
            ShowInWorldPosition(node, worldPosition);
            return StartHideTimeoutAsync(token);
        }

        public void DefineSetModel(CategorySetModel setModel)
        {
            // The icon state is named after the set's OrderId; for example, OrderId 3 selects
            // "set_3".
            _mainStates.ToState($"set_{setModel.OrderId}");
        }

        protected override Rectangle GetBoundingRect()
        {
            return Content.BoundingRect;
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Ends the wait in StartHideTimeoutAsync, which then skips its own Hide.
            _hideTimeoutCts?.Cancel();
        }

        private async Task StartHideTimeoutAsync(CancellationToken token)
        {
            // Linked, so both the caller's token and OnHide stop the wait; a new showing hides the
            // tooltip first, and OnHide cancels the old source.
            _hideTimeoutCts = CancellationTokenSource.CreateLinkedTokenSource(token);
            var hideToken = _hideTimeoutCts.Token;
            
            try
            {
                await _taskService.DelayAsync(TimeSpan.FromSeconds(HideTimeoutSeconds), hideToken);
            }
            catch (OperationCanceledException) when (hideToken.IsCancellationRequested)
            {
            }

            // Hides only when the full delay has passed. If the wait was cancelled, the tooltip
            // was either already hidden or the caller's token was cancelled, and in that case the
            // tooltip stays as it is. A cancellation exception raised while hideToken is not
            // cancelled is not caught.
            if (!hideToken.IsCancellationRequested)
            {
                Hide();
            }
        }

        #endregion
    }
}
