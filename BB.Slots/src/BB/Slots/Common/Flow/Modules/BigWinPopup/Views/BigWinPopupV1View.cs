/*
 * Binds the version 1 big win popup scene to the shared popup base. InitializeComponents looks up
 * scene nodes by id and stores them in fields. The overridden properties hand the share checkbox,
 * continue button, award text and show-sharing action to the base class. The small helpers send
 * named events to a node's state machine, either directly or through SendEventAsync.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Views
{
    [SceneResource("external/features/slots/big_win/version_1", "scene.object")]
    internal class BigWinPopupV1View : BigWinPopupViewBase
    {
        private ButtonNode _btn_continue;
        private ControlNode _cb_share_cont;
        private RenderStatesNode _tf_awards_cont;
        private System.Collections.Generic.IReadOnlyCollection<SoundNode> _sound;
        private SoundNode _mc_sfxButtonSound;
        private CheckBoxNode _cb_share;
        private BitmapTextNode _tf_awards;

        public BigWinPopupV1View(ContainerNode rootNode, IHierarchicContentManager contentManager, ICommonSounds commonSounds) : base(rootNode, contentManager, commonSounds)
        {
        }

        protected override CheckBoxNode ShareCheckbox => _cb_share;

        protected override AbstractButtonNode ContinueButton => _btn_continue;

        protected override AbstractTextRendererNode AwardsText => _tf_awards;

        /// <summary>
        /// Showing sharing sends the 'show' event to the share checkbox container.
        /// </summary>
        protected override System.Action ShowWithSharingAction => Cb_share_cont_Show;

        /// <summary>
        /// Each helper pair sends the same event name, the first one synchronously on the node's
        /// state machine and the second one as a task.
        /// </summary>
        private void Btn_continue_Up() => _btn_continue.StateMachine.SendEvent("up");
        
        private System.Threading.Tasks.Task Btn_continue_Up_Async() => SendEventAsync(_btn_continue, "up");
        
        private void Cb_share_cont_Default() => _cb_share_cont.StateMachine.SendEvent("default");
        
        private System.Threading.Tasks.Task Cb_share_cont_Default_Async() => SendEventAsync(_cb_share_cont, "default");
        
        private void Cb_share_cont_Show() => _cb_share_cont.StateMachine.SendEvent("show");
        
        private System.Threading.Tasks.Task Cb_share_cont_Show_Async() => SendEventAsync(_cb_share_cont, "show");
        
        private void Cb_share_Up() => _cb_share.StateMachine.SendEvent("up");
        
        private System.Threading.Tasks.Task Cb_share_Up_Async() => SendEventAsync(_cb_share, "up");

        protected override void InitializeComponents()
        {
            _btn_continue = _rootNode.FindById<ButtonNode>("btn_continue");
            _cb_share_cont = _rootNode.FindById<ControlNode>("cb_share_cont");
            _tf_awards_cont = _rootNode.FindById<RenderStatesNode>("tf_awards_cont");
            _sound = _rootNode.FindAllById<SoundNode>("sound");
            // Lookups run in dependency order: the button sound, share checkbox and awards text
            // are searched under nodes found earlier, so their parents must be assigned first.
            _mc_sfxButtonSound = _btn_continue.FindById<SoundNode>("mc_sfxButtonSound");
            _cb_share = _cb_share_cont.FindById<CheckBoxNode>("cb_share");
            _tf_awards = _tf_awards_cont.FindById<BitmapTextNode>("tf_awards");
            // Called last, so the base step runs with every field already bound.
            base.InitializeComponents();
        }
    }
}
