/*
 * A preview card view that adds a placeholder node, "indication_ph", for a notification view on
 * top of the base preview card. The base type receives the card-cell component factory unchanged.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal class MinionsPreviewCardView : PreviewCardView, IMinionsPreviewCardView
    {
        private readonly ContainerNode _notificationPlaceholder;

        #region Constructors

        public MinionsPreviewCardView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<AbstractNode, IPreviewCardCellComponent> previewCardCellViewComponentFactory) : base(rootNode, contentManager,
            previewCardCellViewComponentFactory)
        {
            _notificationPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("indication_ph");
        }

        #endregion

        #region Implementation of IMinionsPreviewCardView

        /// <summary>
        /// Adds the view as a child without removing earlier ones, so each call adds another child
        /// to the placeholder.
        /// </summary>
        public void SetNotificationView(IContentView notificationView)
        {
            _notificationPlaceholder.AddChild(notificationView);
        }

        #endregion
    }
}
