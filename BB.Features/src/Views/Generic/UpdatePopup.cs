/*
 * Shows a popup asking the player to update the game, with two text variants. AsNoLongerSupport
 * sets the longer text and hides the close button; AsUpdateToPlay sets the shorter text and shows
 * it. Both return the popup so calls can be chained. Clicking the update button raises
 * UpdateClicked. The node fields are assigned in InitializeComponents, and the constructor body
 * already subscribes to _update_btn, so that assignment must have happened before the body runs.
 */
namespace BB.Features.Views.Generic
{
    using System;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.MonosyneExt;
    using BB.UI;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using MonosyneExt.Utils;
    using PackageAttributes;

    /// <inheritdoc cref="PopupWithFrame{TKeyDialogResult}"/>
    [SceneResource("builtin/features/popups/shared/update_now", "scene.object")]
    public class UpdatePopup :
        PopupWithFrame<Unit>,
        IUpdatePopup
    {
        public event Action UpdateClicked = delegate { };
        private const string ErrorTextNoLongerSupport = "We no longer\nsupport this version.\nUpdate now to play\nin our newest rooms!";
        private const string ErrorTextUpdateToPlay = "Update now to play\nin our newest rooms!";

        private MultilineBitmapTextNode _error_txt;
        private ButtonNode _update_btn;
        private SoundNode _mc_sfxButtonSound;

        public UpdatePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            :base(rootNode,contentManager,uiFactory)
        {
            // The lambda reads UpdateClicked at click time, so handlers added after construction
            // are called too.
            _update_btn.Clicked += () => UpdateClicked();

            Title = "Update Now!";
        }

        public IUpdatePopup AsNoLongerSupport()
        {
            _error_txt.SetText(ErrorTextNoLongerSupport);

            // With the close button hidden, the popup offers no way to close it.
            HideCloseButton();

            return this;
        }

        public IUpdatePopup AsUpdateToPlay()
        {
            _error_txt.SetText(ErrorTextUpdateToPlay);

            ShowCloseButton();

            return this;
        }

        /// <summary>
        /// Both send "up" to the update button: one straight to its state machine, the other
        /// through SendEventAsync, whose task is returned.
        /// </summary>
        private void Update_btn_Up()
        {
            _update_btn.StateMachine.SendEvent("up");
        }

        private Task Update_btn_Up_Async()
        {
            return SendEventAsync(_update_btn, "up");
        }

        protected override void InitializeComponents()
        {
            // These lookups use FindById without verification, unlike the FindByIdAndVerify
            // lookups used elsewhere.
            _error_txt = _rootNode.FindById<MultilineBitmapTextNode>("error_txt");
            _update_btn = _rootNode.FindById<ButtonNode>("update_btn");
            _mc_sfxButtonSound = _update_btn.FindById<SoundNode>("mc_sfxButtonSound");


            // The fields are assigned before the base initialization runs.
            base.InitializeComponents();
        }
    }
}
