/*
 * Shows one dish in the milestone congratulations popup: a number text and a remotely loaded
 * image. The constructor builds the image node once inside the "dish_placeholder" container.
 * SetData is then called with a model that pairs the dish's order with the path of the image to
 * show.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup
{
    internal class ChefMilestoneCongratulationsDishView : UiControl, IChefMilestoneCongratulationsDishView
    {
        private readonly TextRendererNode _dishNumberText;
        private readonly RemoteResourceNode<RemoteResourceContentView> _dishImage;

        public ChefMilestoneCongratulationsDishView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            _dishNumberText = rootNode.FindByIdAndVerify<TextRendererNode>("dish_num");
            ContainerNode dishImageContainer = rootNode.FindByIdAndVerify<ContainerNode>("dish_placeholder");
            // The image node copies the placeholder's bounding rect, so the picture takes the area
            // the layout reserved for it.
            _dishImage = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true)
            {
                BoundingRect = dishImageContainer.BoundingRect
            };
            dishImageContainer.AddChild(_dishImage);
        }

        public void SetData(ChefMilestoneCongratulationsDishViewModel model)
        {
            // The order is written as a plain number, so an Order of 3 shows "3".
            _dishNumberText.SetText($"{model.Order}");
            // Setting Path selects the remote image this node displays.
            _dishImage.Path = model.DishImagePath;
        }
    }

    /// <summary>
    /// Holds the values passed to SetData; both fields are set once in the constructor.
    /// </summary>
    internal class ChefMilestoneCongratulationsDishViewModel
    {
        public readonly int Order;
        public readonly string DishImagePath;

        public ChefMilestoneCongratulationsDishViewModel(int order, string dishImagePath)
        {
            Order = order;
            DishImagePath = dishImagePath;
        }
    }
}
