/*
 * A one-way tooltip that displays a user name and lets callers wait for it to close. A "hide"
 * event from the "tooltip" control calls Hide. OnHide then completes the task that ShowAsync
 * handed out, which ends the caller's wait.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.EditProfile.FirstTimeUserExperience.Views
{
    internal class NiceToMeetYouTooltip : OneWayTooltip, INiceToMeetYouTooltip
    {
        private readonly AbstractTextRendererNode _userName;
        private readonly TaskCompletionSource<Unit> _completion;

        public NiceToMeetYouTooltip(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _userName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_name");
            rootNode
                .FindByIdAndVerify<ControlNode>("tooltip")
                .AddEventHandler("hide", e =>
                {
                    Hide();
                });
            // There is one completion source per instance and it can be completed only once, so
            // each tooltip instance supports a single show-and-hide cycle.
            _completion = new TaskCompletionSource<Unit>();
        }

        public void SetUserName(string name)
        {
            _userName.SetText(name);
        }

        public Task ShowAsync(ContainerNode container)
        {
            Show(container);
            // The returned task finishes only when OnHide runs, not when the tooltip appears.
            return _completion.Task;
        }

        protected override void OnHide()
        {
            // The task is completed before the base hide logic runs, so waiting callers resume as
            // soon as the hide starts.
            _completion.SetResult(Unit.Nothing);
            base.OnHide();
        }

        protected override Rectangle GetBoundingRect() => Rectangle.Empty;
    }
}
