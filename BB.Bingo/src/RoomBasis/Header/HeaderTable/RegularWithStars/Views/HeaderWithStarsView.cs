/*
 * Extends the regular header view with a "stars_touch" button that raises StarsClicked and exposes
 * the "stars_ph" container as StarsPlaceholder, which hosts the stars widget.
 */
using System;
using BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views
{
    internal class HeaderWithStarsView : HeaderView, IHeaderWithStarsView
    {
        private readonly ContainerNode _starsPh;

        /// <summary>
        /// The empty default handler lets the button callback invoke the event even when nobody has
        /// subscribed.
        /// </summary>
        public event Action StarsClicked = () => { };

        public HeaderWithStarsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var buttonStars = _rootNode.FindById<AbstractButtonNode>("stars_touch");
            buttonStars.Clicked += () => StarsClicked();
            
            _starsPh = _rootNode.FindById<ContainerNode>("stars_ph");
        }

        public ContainerNode StarsPlaceholder => _starsPh;
    }
}
