/*
 * Base for popups that present a completed album item and wait for the player to continue. The
 * constructor wires the continue button, found inside "button_container", to
 * ContinueButtonClicked, optionally binds it to the Enter key, and looks up an optional share
 * checkbox. Subclasses supply the reveal animation and may override the closing one. The share
 * checkbox can be removed at runtime, after which NeedToShare reports false.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.CompletedItems.Views
{
    public abstract class AlbumCollectPopupBase : Popup<Unit>, IAlbumItemCompletePopup
    {
        #region Events

        /// <summary>
        /// Starts with an empty delegate, so the button handler can raise it even when nothing has
        /// subscribed.
        /// </summary>
        public event Action ContinueButtonClicked = () => { };

        #endregion Events

        #region Fields

        /// <summary>
        /// Not readonly because HideShareButton clears it; every reader checks it for null.
        /// </summary>
        private CheckBoxNode _cbShare;

        #endregion Fields
        
        protected AlbumCollectPopupBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _cbShare = rootNode.FindById<CheckBoxNode>("cb_share");
            
            var btnContinue = rootNode.FindById<AbstractNode>("button_container").FindById<ButtonNode>("button");
            btnContinue.Clicked += () => ContinueButtonClicked();
            // Enter is bound to the button only when the keyboard settings ask for it.
            btnContinue.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            
            IgnoreBackButton();
        }

        public bool NeedToShare => _cbShare != null && _cbShare.Checked;
        public IFramePulse FramePulse => Content.GetFramePulse();
        
        public Task ShowCompleteAnimationAsync(CompletedItemModelBase completedItemModel)
        {
            return ShowCompleteAnimationInternalAsync(completedItemModel);
        }

        /// <summary>
        /// Removing the node and nulling the field makes any later call do nothing and makes
        /// NeedToShare false.
        /// </summary>
        public void HideShareButton()
        {
            if (_cbShare == null) return;
            
            _cbShare.RemoveFromParent();
            _cbShare = null;
        }
        
        /// <summary>
        /// No closing animation by default; the returned task has already completed.
        /// </summary>
        public virtual Task PlayClosingAnimationAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Searched across the whole root on every call. When no "tf_btn" label exists, the text is
        /// left unchanged without error.
        /// </summary>
        public void SetContinueButtonText(string text)
        {
            var buttonText = _rootNode.FindById<AbstractTextRendererNode>("tf_btn");
            if (buttonText != null)
            {
                buttonText.ChangeText(text);
            }
        }
        
        protected abstract Task ShowCompleteAnimationInternalAsync(CompletedItemModelBase completedItemModel);
    }
}
