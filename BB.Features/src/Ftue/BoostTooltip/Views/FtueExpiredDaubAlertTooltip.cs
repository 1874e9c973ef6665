/*
 * A tooltip view for the expired daub alert. When shown, it switches its "tooltip" component to
 * the "default" state. It exposes Hidden, a task that completes when the view is hidden, so
 * callers can await dismissal.
 */
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using System.Threading.Tasks;

namespace BB.Features.Ftue.BoostTooltip.Views
{
    internal class FtueExpiredDaubAlertTooltip
        : OneWayTooltip, IFtueExpiredDaubAlertTooltip
    {
        private readonly TaskCompletionSource<Unit> _completion;
        private readonly IControlComponentHolder _tooltipStates;

        public FtueExpiredDaubAlertTooltip(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            // The state holder is looked up once, at construction, under the node id "tooltip".
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip");
            // One completion source per instance, so Hidden completes only once for the lifetime
            // of the view.
            _completion = new TaskCompletionSource<Unit>();
        }

        public Task<Unit> Hidden => _completion.Task;

        protected override void OnShow()
        {
            base.OnShow();
            // The base show logic runs first, then the visual state is set to "default".
            _tooltipStates.ToState("default");
        }

        protected override void OnHide()
        {
            // Completes Hidden before the base hide logic runs. A second OnHide on the same
            // instance would make SetResult throw, so each instance can be hidden only once.
            _completion.SetResult(Unit.Nothing);
            base.OnHide();
        }

        protected override Rectangle GetBoundingRect()
        {
            return Rectangle.Empty;
        }
    }
}
