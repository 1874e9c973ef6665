/*
 * First recomplete popup. It shows the credit amount and a button that raises LetsDoItClicked
 * without closing the popup. The close button and the back button both close it with BackClicked;
 * any other result comes from outside, as RecompleteController closes it with ForceClosed or
 * ForceClosedAfterRecomplete.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal class InfoPopup : Popup<InfoPopupResult>, IInfoPopup
    {
        #region Constants

        /// <summary>
        /// Adds an exclamation mark after the formatted amount.
        /// </summary>
        private const string CreditsFormat = "{0}!";

        #endregion

        #region Events

        /// <summary>
        /// The no-op default lets the button raise this with no subscriber attached.
        /// </summary>
        public event Action LetsDoItClicked = () => { };

        #endregion

        #region Fields

        private readonly AbstractTextRendererNode _creditsTextNode;

        #endregion

        #region Constructors

        public InfoPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _creditsTextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_credits");

            var letsDoItButton = _rootNode.FindById<ButtonNode>("button_do_it");
            letsDoItButton.Clicked += () => LetsDoItClicked();
            // Enter triggers the button only when the keyboard settings enable it.
            letsDoItButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            var closeButton = _rootNode.FindById<ButtonNode>("button_close");
            HandleCloseButton(closeButton, InfoPopupResult.BackClicked);
        }

        #endregion

        #region Implementation of IInfoPopup

        public IInfoPopup WithCredits(int amount)
        {
            // The amount goes through ToCommaSeparatedString before being placed in the format.
            _creditsTextNode.SetText(string.Format(CreditsFormat, amount.ToCommaSeparatedString()));
            return this;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Back closes with the same result as the close button and returns Canceled.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            DoClose(InfoPopupResult.BackClicked);
            return CancelResult.Canceled;
        }

        #endregion
    }
}
