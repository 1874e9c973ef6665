/*
 * A scene-resource view for the side panel button that opens the friends panel. The button carries
 * a badge that shows either a new-feature mark or a pending-request count. InitializeComponents
 * finds the button and badge nodes by id in the scene, and the constructor forwards the button's
 * Clicked to the view's own event. The public indication methods switch the badge by sending named
 * events to its state machine, and each event also has a Task-returning variant through
 * SendEventAsync.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.App.Panels.Side.Views
{
    /// <summary>
    /// Binds this view to the friends button object in the builtin hud friends scene folder.
    /// </summary>
    [SceneResource(@"builtin/hud/friends", @"friends_button@.object")]
    public class OpenFriendPanelButtonView : UiControl, IOpenFriendPanelButtonView, IOpenFriendPanelButtonViewBase, IOpenPanelButtonView
    {
        private ButtonNode _friends_btn;
        private ControlNode _amount_cont;
        private SoundNode _mc_sfxButtonSound;
        private ContainerNode _amount;
        private SpriteLayoutElementNode _bg_normal;
        private BitmapTextNode _requests_amount;

        /// <summary>
        /// Starting with an empty delegate lets Clicked() be invoked with no subscribers without a
        /// null check.
        /// </summary>
        public event Action Clicked = delegate { };

        /// <summary>
        /// This body subscribes to _friends_btn, which InitializeComponents assigns. The field must
        /// already be found when this body runs, or the subscription fails.
        /// </summary>
        public OpenFriendPanelButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            // Register events
            _friends_btn.Clicked += () => Clicked();
        }

        public bool Hidden
        {
            // Write-only: sets whether the whole content node is hidden.
            set => Content.Hidden = value;
        }

        public void ShowNewFeatureIndication()
        {
            // Each indication call sends one event to the badge container's state machine; how the
            // badge looks in each state is defined by the scene.
            Amount_cont_VisibleNew();
        }

        public void ShowNewRequestsIndication()
        {
            Amount_cont_VisibleAmount();
        }

        public void HideIndication()
        {
            Amount_cont_Empty();
        }

        /// <summary>
        /// The event names sent here and below must match the state machine events defined in the
        /// scene object.
        /// </summary>
        void Friends_btn_Up()
        {
            _friends_btn.StateMachine.SendEvent(@"up");
        }

        Task Friends_btn_Up_Async()
        {
            return SendEventAsync(_friends_btn, @"up");
        }

        void Friends_btn_Hide()
        {
            _friends_btn.StateMachine.SendEvent(@"hide");
        }

        Task Friends_btn_Hide_Async()
        {
            return SendEventAsync(_friends_btn, @"hide");
        }

        void Amount_cont_Empty()
        {
            _amount_cont.StateMachine.SendEvent(@"empty");
        }

        Task Amount_cont_Empty_Async()
        {
            return SendEventAsync(_amount_cont, @"empty");
        }

        void Amount_cont_VisibleAmount()
        {
            _amount_cont.StateMachine.SendEvent(@"visible_amount");
        }

        Task Amount_cont_VisibleAmount_Async()
        {
            return SendEventAsync(_amount_cont, @"visible_amount");
        }

        void Amount_cont_VisibleNew()
        {
            _amount_cont.StateMachine.SendEvent(@"visible_new");
        }

        Task Amount_cont_VisibleNew_Async()
        {
            return SendEventAsync(_amount_cont, @"visible_new");
        }

        /// <summary>
        /// Lookups are nested: the badge container and sound are searched under the button, and the
        /// amount node under the badge, with its background and text under it. Renaming or moving a
        /// node in the scene breaks the matching lookup.
        /// </summary>
        protected override void InitializeComponents()
        {
            _friends_btn = _rootNode.FindById<ButtonNode>(@"friends_btn");
            _amount_cont = _friends_btn.FindById<ControlNode>(@"amount_cont");
            _mc_sfxButtonSound = _friends_btn.FindById<SoundNode>(@"mc_sfxButtonSound");
            _amount = _amount_cont.FindById<ContainerNode>(@"amount");
            _bg_normal = _amount.FindById<SpriteLayoutElementNode>(@"bg_normal");
            _requests_amount = _amount.FindById<BitmapTextNode>(@"requests_amount");
            // The base initialization runs after every field here has been assigned.
            base.InitializeComponents();
        }
    }
}
