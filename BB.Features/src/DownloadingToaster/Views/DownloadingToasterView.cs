using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;


namespace BB.Features.DownloadingToaster.Views
{
    [SceneResource("builtin/hud/download_prompt", "scene.object")]
    public class DownloadingToasterView : UiControl, IDownloadingToasterView
    {
#pragma warning disable CS0649, IDE1006
        private ControlNode _notification_states;
        private TtfTextNode _notification_txt;
#pragma warning restore CS0649, IDE1006


        public DownloadingToasterView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }


        public void SetText(string text)
        {
            _notification_txt.SetText(text);
        }

        public void Show()
        {
            Notification_states_Show();
        }


        public void Hide()
        {
            Notification_states_Hide();
        }


        #region Notificationtates AUTO-GENERATED

        // Auto-generated code. Do not edit manually.
        // ReSharper disable AccessToStaticMemberViaDerivedType
        // ReSharper disable EventNeverSubscribedTo.Local
        // ReSharper disable InconsistentNaming


        private void Notification_states_Default()
        {
            _notification_states.StateMachine.SendEvent("default");
        }


        private System.Threading.Tasks.Task Notification_states_Default_Async()
        {
            return SendEventAsync(_notification_states, "default");
        }


        private void Notification_states_Show()
        {
            _notification_states.StateMachine.SendEvent("show");
        }


        private System.Threading.Tasks.Task Notification_states_Show_Async()
        {
            return SendEventAsync(_notification_states, "show");
        }


        private void Notification_states_Shown()
        {
            _notification_states.StateMachine.SendEvent("shown");
        }


        private System.Threading.Tasks.Task Notification_states_Shown_Async()
        {
            return SendEventAsync(_notification_states, "shown");
        }


        private void Notification_states_Hide()
        {
            _notification_states.StateMachine.SendEvent("hide");
        }


        private System.Threading.Tasks.Task Notification_states_Hide_Async()
        {
            return SendEventAsync(_notification_states, "hide");
        }


#pragma warning restore

        // ReSharper restore InconsistentNaming
        // ReSharper restore EventNeverSubscribedTo.Local
        // ReSharper restore AccessToStaticMemberViaDerivedType


        #endregion

        protected override void InitializeComponents()
        {
            _notification_states = _rootNode.FindById<ControlNode>("notification_states");
            _notification_txt = _notification_states.FindById<TtfTextNode>("notification_txt");
            base.InitializeComponents();
        }


    }
}
