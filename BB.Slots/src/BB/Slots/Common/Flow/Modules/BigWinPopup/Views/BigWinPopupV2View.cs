/*
 * Binds the version 2 big win popup scene to the shared popup base and adds a total win meter with
 * an eligibility control. Each injected decorator is given the root node in the constructor, after
 * the base constructor has run. InitializeComponents finds scene nodes by id, several of them
 * nested, and the overrides expose the share checkbox, continue button, award text and sharing
 * action to the base. WithBigWinEligibility switches the eligibility control and returns the view
 * for chaining.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Services;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Views
{
    [SceneResource("external/features/slots/big_win/version_2", "scene.object")]
    internal class BigWinPopupV2View : BigWinPopupViewBase
    {
        private SpriteNode _title_container;
        private ButtonNode _btn_continue;
        private ControlNode _cb_share_cont;
        private ContainerNode _total_win_meter;
        private ControlNode _total_win_meter_eligibility;
        private BitmapTextNode _tf_awards;
        private System.Collections.Generic.IReadOnlyCollection<SoundNode> _sound;
        private SoundNode _mc_sfxButtonSound;
        private CheckBoxNode _cb_share;
        private ProgressBarNode _progress_bar;
        private ContainerNode _progress;
        private NinePatchNode _progress_progress;

        public BigWinPopupV2View(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ICommonSounds commonSounds,
            System.Collections.Generic.IEnumerable<IBigWinPopupDecorator> decorators
            ) : base(rootNode, contentManager, commonSounds)
        {
            // Decorators run in enumeration order on the root node; an empty sequence leaves the
            // scene as loaded.
            foreach (var decorator in decorators)
            {
                decorator.Decorate(rootNode);
            }
        }

        protected override CheckBoxNode ShareCheckbox => _cb_share;

        protected override AbstractButtonNode ContinueButton => _btn_continue;

        protected override AbstractTextRendererNode AwardsText => _tf_awards;

        /// <summary>
        /// As in version 1, showing sharing sends 'show' to the share checkbox container.
        /// </summary>
        protected override System.Action ShowWithSharingAction => Cb_share_cont_Show;

        /// <summary>
        /// True sends 'eligible' and false sends 'noteligible' to the eligibility control's state
        /// machine; returning this lets the call be chained with other view setup.
        /// </summary>
        public BigWinPopupV2View WithBigWinEligibility(bool isEligible)
        {
            if (isEligible)
            {
                Total_win_meter_eligibility_Eligible();
            }
            else
            {
                Total_win_meter_eligibility_Noteligible();
            }
            return this;
        }

        private void Btn_continue_Up() => _btn_continue.StateMachine.SendEvent("up");
        
        private System.Threading.Tasks.Task Btn_continue_Up_Async() => SendEventAsync(_btn_continue, "up");
        
        private void Cb_share_cont_Default() => _cb_share_cont.StateMachine.SendEvent("default");
        
        private System.Threading.Tasks.Task Cb_share_cont_Default_Async() => SendEventAsync(_cb_share_cont, "default");
        
        private void Cb_share_cont_Show() => _cb_share_cont.StateMachine.SendEvent("show");
        
        private System.Threading.Tasks.Task Cb_share_cont_Show_Async() => SendEventAsync(_cb_share_cont, "show");
        
        private void Cb_share_Up() => _cb_share.StateMachine.SendEvent("up");
        
        private System.Threading.Tasks.Task Cb_share_Up_Async() => SendEventAsync(_cb_share, "up");
        
        private void Total_win_meter_eligibility_Eligible() => _total_win_meter_eligibility.StateMachine.SendEvent("eligible");
        
        private System.Threading.Tasks.Task Total_win_meter_eligibility_Eligible_Async() => SendEventAsync(_total_win_meter_eligibility, "eligible");
        
        private void Total_win_meter_eligibility_Noteligible() => _total_win_meter_eligibility.StateMachine.SendEvent("noteligible");
        
        private System.Threading.Tasks.Task Total_win_meter_eligibility_Noteligible_Async() => SendEventAsync(_total_win_meter_eligibility, "noteligible");

        protected override void InitializeComponents()
        {
            _title_container = _rootNode.FindById<SpriteNode>("title_container");
            _btn_continue = _rootNode.FindById<ButtonNode>("btn_continue");
            _cb_share_cont = _rootNode.FindById<ControlNode>("cb_share_cont");
            _total_win_meter = _rootNode.FindById<ContainerNode>("total_win_meter");
            _total_win_meter_eligibility = _rootNode.FindById<ControlNode>("total_win_meter_eligibility");
            // Unlike version 1, the awards text is searched directly under the root node rather
            // than inside a container.
            _tf_awards = _rootNode.FindById<BitmapTextNode>("tf_awards");
            _sound = _rootNode.FindAllById<SoundNode>("sound");
            // The button sound is searched under the continue button, so that button must be bound
            // first.
            _mc_sfxButtonSound = _btn_continue.FindById<SoundNode>("mc_sfxButtonSound");
            _cb_share = _cb_share_cont.FindById<CheckBoxNode>("cb_share");
            // The progress lookups form a chain: progress_bar is found under the total win meter,
            // then a container named progress under it, then a nine-patch also named progress
            // inside that container, so the two same-named nodes are told apart by scope.
            _progress_bar = _total_win_meter.FindById<ProgressBarNode>("progress_bar");
            _progress = _progress_bar.FindById<ContainerNode>("progress");
            _progress_progress = _progress.FindById<NinePatchNode>("progress");
            // Runs after every field is bound.
            base.InitializeComponents();
        }
    }
}
