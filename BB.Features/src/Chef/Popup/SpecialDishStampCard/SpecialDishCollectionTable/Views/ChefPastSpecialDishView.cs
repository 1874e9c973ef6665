/*
 * Cell view for a past dish. On top of the base number and bounds, it loads the dish picture and
 * signature from remote paths and toggles a cooked checkmark. The image nodes are built once in
 * the constructor and are given new paths on each SetData.
 */
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Views
{
    internal class ChefPastSpecialDishView : ChefSpecialDishViewBase<ChefPastSpecialDishViewModel>
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _dishImage;
        private readonly RemoteResourceNode<RemoteResourceContentView> _signatureImage;
        private readonly FlagIndicator _checkMarkStates;

        public ChefPastSpecialDishView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            var dishImageNode = rootNode.FindByIdAndVerify<ContainerNode>("dish_placeholder");
            var signatureImageNode = rootNode.FindByIdAndVerify<ContainerNode>("special_signature_ph");
            // Each remote image node takes the size of its placeholder and is added as its child,
            // so it fills the area laid out for it.
            _dishImage = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true)
            {
                BoundingRect = dishImageNode.BoundingRect,
            };
            _signatureImage = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true)
            {
                BoundingRect = signatureImageNode.BoundingRect,
            };
            dishImageNode.AddChild(_dishImage);
            signatureImageNode.AddChild(_signatureImage);
            // Switches the "checkmark" node between its "visible" and "invisible" states.
            _checkMarkStates = new FlagIndicator(rootNode, "checkmark", "visible", "invisible");
        }

        public override void SetData(ChefPastSpecialDishViewModel model, int tag = 0)
        {
            // The base call sets the number, upper text and bounds first; the image paths and
            // checkmark for this dish follow.
            base.SetData(model, tag);
            _dishImage.Path = model.DishImagePath;
            _signatureImage.Path = model.SignatureImagePath;
            SetCookedIndication(model);
        }

        private void SetCookedIndication(ChefPastSpecialDishViewModel model) =>
            _checkMarkStates.SetVisible(model.WasCooked);
    }
}
