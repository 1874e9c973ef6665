/*
 * Shows a small message popup that is reused for three tournament messages. Each As method sets
 * the title and the body from localized text ids; the last one called wins, because each
 * overwrites both. The OK button closes the popup, and whether Enter also triggers it depends on
 * the keyboard settings passed in.
 */
namespace BB.Features.DailyTournaments.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Communication.StaticData;
    using BB.Features.Utils;
    using BB.Features.Views.Generic;
    using BB.MonosyneExt;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne;
    using PackageAttributes;

    [SceneResource("builtin/features/popups/shared/error_small", "scene.object")]
    public class TournamentErrorPopup :
        PopupWithFrame<Unit>,
        ITournamentErrorPopup
	{
        private MultilineBitmapTextNode _error_txt;
        private ButtonNode _ok_btn;
        private SoundNode _mc_sfxButtonSound;

        public TournamentErrorPopup(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IUiFactory uiFactory,
            IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager, uiFactory)
		{
            // _ok_btn is resolved in InitializeComponents. HandleCloseButton attaches the popup's
            // close behaviour to it.
            HandleCloseButton(_ok_btn);
            // Whether the Enter key handler is attached follows keyboardSettings.HandleEnterKey.
            _ok_btn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

        /// <summary>
        /// This sets the Results title and the empty-past-result message on the popup.
        /// </summary>
        public void AsEmptyPastResult()
        {
            Title = LanguageManager.GetText(TextId.Results);
            var message = LanguageManager.GetText(TextId.EmptyPastResult);
            _error_txt.SetText(message);
        }

        public void AsRoundStartingSoon()
        {
            Title = LanguageManager.GetText(TextId.TournamentRoundStartingSoonTitle);
            var message = LanguageManager.GetText(TextId.TournamentRoundStartingSoonText);
            _error_txt.SetText(message);
        }

        public void AsOutOfRounds()
        {
            Title = LanguageManager.GetText(TextId.RoundsOverTitle);
            var message = LanguageManager.GetText(TextId.PlanetyFreespinsOverMessage);
            _error_txt.SetText(message);
        }

        /// <summary>
        /// This sends the up event to the OK button's state machine; the async twin returns the
        /// task from SendEventAsync instead.
        /// </summary>
        private void Ok_btn_Up()
        {
            _ok_btn.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Ok_btn_Up_Async()
        {
            return SendEventAsync(_ok_btn, "up");
        }

        protected override void InitializeComponents()
        {
            _error_txt = _rootNode
                .FindById<MultilineBitmapTextNode>("error_txt");
            _ok_btn = _rootNode
                .FindById<ButtonNode>("ok_btn");
            // The button sound is looked up inside the OK button, not the root.
            _mc_sfxButtonSound = _ok_btn
                .FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
	}
}
