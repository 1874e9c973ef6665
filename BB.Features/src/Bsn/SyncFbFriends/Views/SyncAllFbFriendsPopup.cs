/*
 * Shows a confirm popup with ok and cancel buttons. Cancel closes it, and the platform back button
 * is ignored. Ok only raises SyncClicked, and the Enter key is tied to ok when the keyboard
 * settings ask for it. SetComponent can attach one component built from the popup's root node, and
 * that component is disposed with the popup.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.SyncFbFriends.Views
{
    internal class SyncAllFbFriendsPopup : Popup<Unit>, ISyncAllFbFriendsPopup
    {
        public event Action SyncClicked = () => { };
        public event Action Shown = () => { };
        
        private ISyncAllFbFriendsComponent _component;

        public SyncAllFbFriendsPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) 
            : base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>(id: "cancel_btn"));
            IgnoreBackButton();
            
            var okButton = rootNode.FindByIdAndVerify<AbstractButtonNode>(id: "ok_btn");
            // The popup stays open after ok, so closing it is up to subscribers.
            okButton.Clicked += () => SyncClicked();
            okButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public TComponent SetComponent<TComponent>(Func<AbstractNode, TComponent> componentFactory) where TComponent : ISyncAllFbFriendsComponent
        {
            // A component can be set only once, and a second call throws.
            if (_component != null)
            {
                throw new InvalidOperationException("Component is already set");
            }
            
            var component = componentFactory(_rootNode);
            _component = component;
            return component;
        }

        /// <summary>
        /// A component that has been set must implement IDisposable, as the timer component does,
        /// or the cast fails. When no component was set, nothing is disposed.
        /// </summary>
        protected override void OnDispose()
        {
            ((IDisposable)_component).DisposeIfNotNull();
            base.OnDispose();
        }

        protected override void OnShowed()
        {
            base.OnShowed();
            Shown();
        }
    }
}
