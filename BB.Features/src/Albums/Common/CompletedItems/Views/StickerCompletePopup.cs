/*
 * Fills and animates the sticker-complete popup. For each completed sticker it creates a card view
 * from the template factory, gives it the sticker data and its placeholder's size, and attaches it
 * to that placeholder. It then moves the cards control to the state for the sticker count. It
 * returns the task for the animation container reaching its start state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.CompletedItems.Views
{
    public class StickerCompletePopup : AlbumCollectPopupBase, IStickerCompletePopup
    {
        private readonly IStickerContainerTemplateViewFactory _stickerContainerTemplateViewFactory;

        public StickerCompletePopup(ContainerNode rootNode, 
                                    IStickerContainerTemplateViewFactory stickerContainerTemplateViewFactory, 
                                    IHierarchicContentManager contentManager, 
                                    IPopupKeyboardSettings keyboardSettings)
        : base(rootNode, contentManager, keyboardSettings)
        {
            _stickerContainerTemplateViewFactory = stickerContainerTemplateViewFactory;
        }

        protected override Task ShowCompleteAnimationInternalAsync(CompletedItemModelBase completedItemModel)
        {
            // Sticker models are expected to be CompletedStickersModel; any other model type makes
            // this cast throw.
            var completedStickersModel = (CompletedStickersModel)completedItemModel;            

            // An empty sticker list closes the popup and skips the animation.
            if (completedStickersModel.Stickers.IsNullOrEmpty())
            {
                DoClose(Unit.Nothing);
                return Task.CompletedTask;
            }

            var cards = Content.FindById<AbstractNode>("cards");

            // Sticker i goes into the node with id card{i}, so the first sticker fills card0, the
            // second card1, and so on.
            for (var i = 0; i < completedStickersModel.Stickers.Length; i++)
            {
                var stickerView = completedStickersModel.Stickers[i];
                var cardView = _stickerContainerTemplateViewFactory.Create(completedStickersModel.AlbumId, StickerViewPredefinedParameters.StickerCollect);
                cardView.SetData(stickerView);
                var cardNode = cards.FindById<ContainerNode>(string.Format("card{0}", i));
                // Both size arguments take the placeholder's bounding size.
                cardView.WithSizes(cardNode.BoundingRect.Size(), cardNode.BoundingRect.Size());
                cardNode.AddChild(cardView);
            }
            
            // The state name uses the last index, so three stickers select "card_2_start".
            Content.FindById<IControlComponentHolder>("cards").ToState(string.Format("card_{0}_start", completedStickersModel.Stickers.Length - 1));

            return Content.FindById<IControlComponentHolder>("anim_container").ToStateAsync("start");
        }
    }
}
