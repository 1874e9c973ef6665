/*
 * A popup built from the intro scene resource that asks whether to skip the tutorial and closes
 * with a bool. The skip button closes it with true and the tutorial button with false. It hides
 * its close button and answers the back button without closing. The skip button can also be
 * triggered by the Enter key when the keyboard settings allow it.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication.StaticData;
using BB.Features.Views.Generic;
using PackageAttributes;

namespace BB.App.Tutorial.BingoMap.Regular.Views
{
    [SceneResource("builtin/hud/tutorial", "intro.object")]
    public class SkipTutorialPopup : PopupWithFrame<bool>, ISkipTutorialPopup
    {
        public SkipTutorialPopup(
            ContainerNode rootNode,
            Monosyne.Content.IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            BB.Features.Utils.IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            // The button fields used here are assigned only in InitializeComponents, so that must
            // already have run when this constructor body executes.
            _btn_skip.Clicked += () =>
                                {
                                    DoClose(true);
                                };

            _btn_tutorial.Clicked += () =>
                                     {
                                         DoClose(false);
                                     };
            _btn_skip.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            HideCloseButton();
            // The title is a localized text looked up by its numeric id.
            Title = LanguageManager.GetText(339);
        }

        /// <summary>
        /// Back is reported as accepted and not revertible, and this override does not call DoClose
        /// itself.
        /// </summary>
        protected override Controllers.CancelResult OnBackButton()
        {
            return Controllers.CancelResult.AcceptedCannotRevert;
        }

        /// <summary>
        /// Sends an up event straight to the button's state machine. The Async variant below goes
        /// through SendEventAsync instead and returns its task.
        /// </summary>
        private void Btn_skip_Up()
        {
            _btn_skip.StateMachine.SendEvent("up");
        }

        private Task Btn_skip_Up_Async()
        {
            return SendEventAsync(_btn_skip, "up");
        }

        private void Btn_tutorial_Up()
        {
            _btn_tutorial.StateMachine.SendEvent("up");
        }

        private Task Btn_tutorial_Up_Async()
        {
            return SendEventAsync(_btn_tutorial, "up");
        }

        /// <summary>
        /// Looks up both buttons by id, then the sound child under each, before the base class
        /// initializes. The skip child is read as a SoundNode and the tutorial child as a
        /// ContainerNode.
        /// </summary>
        protected override void InitializeComponents()
        {
            _btn_skip = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("btn_skip");
            _btn_tutorial = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("btn_tutorial");
            _btn_skip_mc_sfxButtonSound = _btn_skip.FindById<Monosyne.Scene.V3.SoundNode>("mc_sfxButtonSound");
            _btn_tutorial_mc_sfxButtonSound = _btn_tutorial.FindById<Monosyne.Scene.V3.ContainerNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }

        private Monosyne.Scene.V3.Widgets.ButtonNode _btn_skip;
        private Monosyne.Scene.V3.Widgets.ButtonNode _btn_tutorial;
        private Monosyne.Scene.V3.SoundNode _btn_skip_mc_sfxButtonSound;
        private Monosyne.Scene.V3.ContainerNode _btn_tutorial_mc_sfxButtonSound;
    }
}
