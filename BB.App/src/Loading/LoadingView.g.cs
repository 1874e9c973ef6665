using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.App.Loading
{
    using IContentLoadContext = Monosyne.Scene.V3.IContentLoadContext;

    public partial class LoadingView
    {
        private void Support_container_Hidden()
        {
            _support_container.StateMachine.SendEvent("hidden");
        }

        private Task Support_container_Hidden_Async()
        {
            return SendEventAsync(_support_container, "hidden");
        }

        private void Support_container_Shown()
        {
            _support_container.StateMachine.SendEvent("shown");
        }

        private Task Support_container_Shown_Async()
        {
            return SendEventAsync(_support_container, "shown");
        }

        private void Support_button_Up()
        {
            _support_button.StateMachine.SendEvent("up");
        }

        private Task Support_button_Up_Async()
        {
            return SendEventAsync(_support_button, "up");
        }

        protected override void InitializeComponents()
        {
            #region  UI_context
            _support_container = _rootNode.FindById<ControlNode>("support_container");
            _support_button = _support_container.FindById<ButtonNode>("support_button");
            #endregion  UI_context

            base.InitializeComponents();
        }

    }
}
