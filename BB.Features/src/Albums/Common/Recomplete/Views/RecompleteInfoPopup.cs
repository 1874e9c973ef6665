/*
 * Popup with a title and two description texts, set through chainable methods, and a close button
 * wired through HandleCloseButton without a result value, unlike InfoPopup. Nothing here overrides
 * the back button or adds keyboard handling, so those follow the base popup.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal class RecompleteInfoPopup : Popup<Unit>, IRecompleteInfoPopup
    {
        #region Fields

        private readonly AbstractTextRendererNode _titleTextNode;
        private readonly AbstractTextRendererNode _description1TextNode;
        private readonly AbstractTextRendererNode _description2TextNode;

        #endregion

        #region Constructors

        public RecompleteInfoPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _titleTextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_title");
            // The first description goes to the node with id tf_subtitle and the second to
            // tf_description.
            _description1TextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_subtitle");
            _description2TextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_description");

            var closeButton = _rootNode.FindById<ButtonNode>("button_close");
            HandleCloseButton(closeButton);
        }

        #endregion

        #region Implementation of IRecompleteInfoPopup

        public IRecompleteInfoPopup WithTitle(string title)
        {
            _titleTextNode.SetText(title);
            return this;
        }

        /// <summary>
        /// Sets both texts in one call and returns this so it can follow WithTitle.
        /// </summary>
        public IRecompleteInfoPopup WithDescriptions(string description1, string description2)
        {
            _description1TextNode.SetText(description1);
            _description2TextNode.SetText(description2);
            return this;
        }

        #endregion
    }
}
