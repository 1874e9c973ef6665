/*
 * Popup asking whether a guest account should be merged into a newly linked account. Clicking
 * merge or don't-merge closes it with the matching result. The Set*Message methods fill the
 * heading and body for Facebook, Apple or a OneConnect credential type. All three route through
 * SetGenericMessage. The enter key can trigger merge when the keyboard settings allow it.
 */
using BB.Assets;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Threading.Tasks;
using BB.App.Login.Views.Merge;
using BB.Features.Utils;

namespace BB.App.Login.Views.Merge
{
    [SceneResource("builtin/features/popups/shared/merge", "scene.object")]
    public class MergePopup : PopupWithFrame<MergePopupResult>, IMergePopup
    {
        public MergePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            // Each button closes the popup with its own result, so there is no other way to answer
            // it.
            _merge.Clicked += () => DoClose(MergePopupResult.Merge);
            _dont_merge.Clicked += () => DoClose(MergePopupResult.DontMerge);

            Title = "Bingo Blitz!";
            // The close button is hidden, so the user has to pick merge or don't-merge.
            HideCloseButton();

            // Merge becomes the enter-key action only when HandleEnterKey is set.
            _merge.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public void SetFacebookMessage(string guestUserId)
        {
            SetGenericMessage(guestUserId, "Facebook");
        }

        public void SetOneConnectMessage(string guestUserId, CredentialsType credentialsType)
        {
            // The account name shown comes from the credential type's string form.
            SetGenericMessage(guestUserId, credentialsType.ToStringRepresentation());
        }
        
        public void SetAppleMessage(string guestUserId)
        {
            SetGenericMessage(guestUserId, "Apple");
        }

        /// <summary>
        /// Example: guest id 12345 with Facebook gives the heading about a new Facebook account,
        /// and a body asking to merge Guest Account 12345 with this Facebook Account. The body goes
        /// through FitText and the heading through SetText.
        /// </summary>
        private void SetGenericMessage(string guestUserId, string newAccountName)
        {
            _top.SetText($"We've Detected a New {newAccountName} Account");
            _main.FitText($"Looks Like you're using this {newAccountName} Account for the first time. Would you like to merge your Guest Account {guestUserId} with this {newAccountName} Account?");
        }

        #region PrototypesCustomButtonsMethods_DontMergeNode
        /// <summary>
        /// Defines custom up method for dont_merge button node.
        /// </summary>
        private void Dont_merge_Up()
        {
            _dont_merge.StateMachine.SendEvent("up");
        }
        /// <summary>
        /// Defines custom up method for dont_merge button node.
        /// </summary>
        private Task Dont_merge_Up_Async()
        {
            return SendEventAsync(_dont_merge, "up");
        }
        #endregion 

        #region PrototypesCustomButtonsMethods_MergeNode
        /// <summary>
        /// Defines custom up method for merge button node.
        /// </summary>
        private void Merge_Up()
        {
            _merge.StateMachine.SendEvent("up");
        }
        /// <summary>
        /// Defines custom up method for merge button node.
        /// </summary>
        private Task Merge_Up_Async()
        {
            return SendEventAsync(_merge, "up");
        }
        #endregion 

        /// <summary>
        /// Finds the buttons and text nodes by id under the root. Each button's sound node is found
        /// inside that button, since both buttons hold a child with the same id. Then the base
        /// version runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _dont_merge = _rootNode.FindById<ButtonNode>("dont_merge");
            _merge = _rootNode.FindById<ButtonNode>("merge");
            _top = _rootNode.FindById<MultilineBitmapTextNode>("top");
            _main = _rootNode.FindById<MultilineBitmapTextNode>("main");

            _dont_merge_mc_sfxButtonSound =  _dont_merge.FindById<SoundNode>("mc_sfxButtonSound");
            _merge_mc_sfxButtonSound =  _merge.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
        #region ControlsDeclarations
        private ButtonNode _dont_merge;
        private ButtonNode _merge;
        private MultilineBitmapTextNode _top;
        private MultilineBitmapTextNode _main;

        private SoundNode _dont_merge_mc_sfxButtonSound;
        private SoundNode _merge_mc_sfxButtonSound;
        #endregion 
    }
}
