/*
 * Shows the tournament rules popup with one continue button. Clicking the button, or pressing
 * Enter when the keyboard settings allow it, closes the popup with Unit.Nothing as its result. The
 * close button that the frame provides is left in place.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.DailyTournaments.Views
{
    [SceneResource("builtin/features/tournaments/rules", "scene.object")]
    public class TournamentRulesPopup : PopupWithFrame<Unit>, ITournamentRulesPopup
    {
        private ButtonNode _button_continue;
        private SoundNode _mc_sfxButtonSound;

        public TournamentRulesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings) 
            : base(rootNode, contentManager, uiFactory)
        {
            Title = "TOURNAMENT RULES";
            
            // Closes with an empty result because the popup has no choice to report.
            _button_continue.Clicked += () => DoClose(Unit.Nothing);

            // The Enter key handler is attached only when the keyboard settings turn it on.
            _button_continue.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        #region node controls

        private void Button_continue_Up()
        {
            _button_continue.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Button_continue_Up_Async()
        {
            return SendEventAsync(_button_continue, "up");
        }
        #endregion

        /// <summary>
        /// The sound node is searched inside the continue button, not across the whole scene.
        /// </summary>
        protected override void InitializeComponents()
        {
            _button_continue = _rootNode.FindById<ButtonNode>("button_continue");
            _mc_sfxButtonSound = _button_continue.FindById<SoundNode>("mc_sfxButtonSound");

            base.InitializeComponents();
        }
    }
}
