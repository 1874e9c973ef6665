/*
 * Shows the trivia mini-game completion popup and switches its visual state by sending named
 * events to the state machine of one control node. InitializeComponents finds that node, the two
 * buttons inside it and their sound children by id. The constructor makes both buttons close the
 * popup. The public methods turn a won tier or the trivia's completion into the matching event.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    /// <summary>
    /// The scene object loaded for this popup is named by this folder and file pair.
    /// </summary>
    [SceneResource("external/features/bingo_modules/new_trivia_external/minigame", "minigame_complete_popup.object")]
    internal class TriviaMiniGamePopUp : Popup<Unit>, ITriviaMiniGamePopUp
    {
        /// <summary>
        /// Its state machine drives the tier-win and completion visuals; every state change below
        /// targets it.
        /// </summary>
        private ControlNode _complete_tier_popup;
        private ButtonNode _btn;
        private ButtonNode _continue_btn;
        private SoundNode _btn_mc_sfxButtonSound;
        private SoundNode _continue_btn_mc_sfxButtonSound;

        public TriviaMiniGamePopUp(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings
        ) : base(rootNode, contentManager)
        {
            // Button handlers are attached in the constructor, which relies on the node fields
            // being set before this body runs.
            HandleCloseButton(_continue_btn);
            HandleCloseButton(_btn);
            // Only the continue button can also be pressed with the Enter key, and only when the
            // keyboard settings say to handle it.
            _continue_btn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// Only tiers 1 and 2 have a state. Any other value leaves the popup state as it was.
        /// </summary>
        public void ChangeStateByWonTier(int wonTier)
        {
            // For example, a wonTier of 2 sends "win_2". These event names must match those
            // defined in the scene's state machine.
            switch (wonTier)
            {
                case 1:
                    Complete_tier_popup_Win1();
                    break;
                case 2:
                    Complete_tier_popup_Win2();
                    break;
            }
        }
        
        /// <summary>
        /// Sends "complete" whatever tier was shown before, so it can follow ChangeStateByWonTier.
        /// </summary>
        public void ToCompleteTriviaState()
        {
            Complete_tier_popup_Complete();
        }

        private void Complete_tier_popup_Default()
        {
            _complete_tier_popup.StateMachine.SendEvent("default");
        }

        /// <summary>
        /// The Async variants return the task from SendEventAsync so a caller can await the state
        /// change, while the plain variants only send the event.
        /// </summary>
        private Task Complete_tier_popup_Default_Async()
        {
            return SendEventAsync(_complete_tier_popup, "default");
        }

        private void Complete_tier_popup_Win1()
        {
            _complete_tier_popup.StateMachine.SendEvent("win_1");
        }

        private Task Complete_tier_popup_Win1_Async()
        {
            return SendEventAsync(_complete_tier_popup, "win_1");
        }

        private void Complete_tier_popup_Win2()
        {
            _complete_tier_popup.StateMachine.SendEvent("win_2");
        }

        private Task Complete_tier_popup_Win2_Async()
        {
            return SendEventAsync(_complete_tier_popup, "win_2");
        }

        private void Complete_tier_popup_Complete()
        {
            _complete_tier_popup.StateMachine.SendEvent("complete");
        }

        private Task Complete_tier_popup_Complete_Async()
        {
            return SendEventAsync(_complete_tier_popup, "complete");
        }

        private void Complete_tier_popup_CompleteLoop()
        {
            _complete_tier_popup.StateMachine.SendEvent("complete_loop");
        }

        private Task Complete_tier_popup_CompleteLoop_Async()
        {
            return SendEventAsync(_complete_tier_popup, "complete_loop");
        }

        private void Btn_Up()
        {
            _btn.StateMachine.SendEvent("up");
        }

        private Task Btn_Up_Async()
        {
            return SendEventAsync(_btn, "up");
        }

        private void Continue_btn_Up()
        {
            _continue_btn.StateMachine.SendEvent("up");
        }

        private Task Continue_btn_Up_Async()
        {
            return SendEventAsync(_continue_btn, "up");
        }

        protected override void InitializeComponents()
        {
            // Lookups go top-down: the buttons are searched under the popup node and each sound
            // under its own button. Since both buttons hold a child with the same id, scoping the
            // search keeps them apart.
            _complete_tier_popup = _rootNode.FindById<ControlNode>("complete_tier_popup");
            _btn = _complete_tier_popup.FindById<ButtonNode>("btn");
            _continue_btn = _complete_tier_popup.FindById<ButtonNode>("continue_btn");
            _btn_mc_sfxButtonSound = _btn.FindById<SoundNode>("mc_sfxButtonSound");
            _continue_btn_mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // The base class runs its own setup only after these fields are set.
            base.InitializeComponents();
        }
    }
}
