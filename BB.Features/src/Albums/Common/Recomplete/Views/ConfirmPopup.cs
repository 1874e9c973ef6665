/*
 * Yes/no popup for confirming the recomplete, with a settable title and description. Neither its
 * buttons nor the back button close it: clicks only raise YesClicked or NoClicked. The listener
 * closes it, as RecompleteController does through DoClose or Cancel.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal class ConfirmPopup : Popup<Unit>, IConfirmPopup
    {
        #region Events

        /// <summary>
        /// The no-op defaults let the button lambdas raise these events even with no subscriber.
        /// </summary>
        public event Action YesClicked = () => { };
        public event Action NoClicked = () => { };

        #endregion

        #region Fields

        private readonly AbstractTextRendererNode _titleTextNode;
        private readonly AbstractTextRendererNode _descriptionTextNode;

        #endregion

        #region Constructors

        public ConfirmPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            // Nodes are looked up by id in the popup's layout, so these ids must exist there.
            _titleTextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_title");
            _descriptionTextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_description");

            var yesButton = _rootNode.FindById<ButtonNode>("button_yes");
            yesButton.Clicked += () => YesClicked();
            // Enter triggers Yes only when the keyboard settings enable it; No has no key binding.
            yesButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            var noButton = _rootNode.FindById<ButtonNode>("button_no");
            noButton.Clicked += () => NoClicked();

            IgnoreBackButton();
        }

        #endregion

        #region Implementation of IConfirmPopup

        /// <summary>
        /// Both setters return this so calls can be chained.
        /// </summary>
        public IConfirmPopup WithTitle(string title)
        {
            _titleTextNode.SetText(title);
            return this;
        }

        public IConfirmPopup WithDescription(string description)
        {
            _descriptionTextNode.SetText(description);
            return this;
        }

        #endregion
    }
}
