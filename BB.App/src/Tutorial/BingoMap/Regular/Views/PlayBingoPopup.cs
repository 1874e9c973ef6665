/*
 * Shows the play bingo popup from play_bingo.object. Clicking its play button, or pressing Enter
 * when the keyboard settings enable it, closes the popup with Unit.Nothing, and the back button is
 * reported as handled.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.App.Tutorial.BingoMap.Regular.Views
{
    [UsedImplicitly]
    [SceneResource("builtin/hud/tutorial", "play_bingo.object")]
    public class PlayBingoPopup : Popup<Unit>, IPlayBingoPopup
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PlayBingoPopup"/>.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        public PlayBingoPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            // This subscription is undone in OnDispose, and _btn_play must already be resolved by
            // the time the constructor body runs.
            _btn_play.Clicked += BtnPlayOnClicked;
            _btn_play.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public void BtnPlayOnClicked()
        {
            DoClose(Unit.Nothing);
        }

        /// <summary>
        /// Returning Handled without closing leaves the popup open when back is pressed.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            return CancelResult.Handled;
        }

        protected override void OnDispose()
        {
            _btn_play.Clicked -= BtnPlayOnClicked;
            base.OnDispose();
        }

        protected override void InitializeComponents()
        {
            _btn_play = _rootNode.FindById<ButtonNode>("btn_play");
            _mc_sfxButtonSound = _btn_play.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }

        private ButtonNode _btn_play;

        private SoundNode _mc_sfxButtonSound;

        /// <summary>
        /// Sends "up" to the play button's state machine; the Async form returns the task from
        /// SendEventAsync.
        /// </summary>
        private void Btn_play_Up()
        {
            _btn_play.StateMachine.SendEvent("up");
        }

        private Task Btn_play_Up_Async()
        {
            return SendEventAsync(_btn_play, "up");
        }
    }
}
