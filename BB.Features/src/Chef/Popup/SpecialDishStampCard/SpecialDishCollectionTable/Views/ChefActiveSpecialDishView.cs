/*
 * Fills an active-dish card layout from its view model. The constructor finds the image
 * placeholders, the checkmark control and the readiness control by id, and puts two remote image
 * nodes inside the placeholders. SetData then sets both image paths, the cooked checkmark and the
 * readiness hint from one model, so calling it again with another model redraws every part.
 * PlayCheckmarkAnimationAsync is a separate call that animates the checkmark reveal.
 */
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Views
{
    /// <summary>
    /// Card for the current dish: remote images, cooked checkmark and a cook-readiness hint.
    /// </summary>
    internal class ChefActiveSpecialDishView : ChefSpecialDishViewBase<ChefActiveSpecialDishViewModel>
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _dishImage;
        private readonly RemoteResourceNode<RemoteResourceContentView> _signatureImage;
        private readonly FlagIndicator _checkMarkFlag;
        private readonly IControlComponentHolder _readyToCookIndicator;
        private readonly IControlComponentHolder _checkmarkStates;

        public ChefActiveSpecialDishView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            var dishImageNode = rootNode.FindByIdAndVerify<ContainerNode>("dish_placeholder");
            var signatureImageNode = rootNode.FindByIdAndVerify<ContainerNode>("special_signature_ph");
            _checkmarkStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("checkmark");
            // Remote image nodes take the placeholder's bounding rect and become its children, so
            // they fill the slot authored in the layout.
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
            _checkMarkFlag = new FlagIndicator(rootNode, "checkmark", "visible", "invisible");
            _readyToCookIndicator = rootNode.FindByIdAndVerify<IControlComponentHolder>("check_ready");
        }

        public override void SetData(ChefActiveSpecialDishViewModel model, int tag = 0)
        {
            base.SetData(model, tag);
            // Both paths are set again on every call, so a reused card switches its images to the
            // new dish.
            _dishImage.Path = model.DishImagePath;
            _signatureImage.Path = model.SignatureImagePath;
            // The checkmark follows WasCooked directly; the table controller already forces
            // WasCooked to false outside the Default mode, so here it only reflects cooked state
            // in that mode.
            SetCookedIndication(model);
            SetReadyToCookIndication(model);
        }

        /// <summary>
        /// Plays the animated reveal of the same "checkmark" control that _checkMarkFlag toggles
        /// without animation.
        /// </summary>
        public Task PlayCheckmarkAnimationAsync() =>
            _checkmarkStates.ToStateAsync("show_visible");

        /// <summary>
        /// Shows the checkmark when the dish was cooked and hides it otherwise, with no animation.
        /// </summary>
        private void SetCookedIndication(ChefActiveSpecialDishViewModel model) =>
            _checkMarkFlag.SetVisible(model.WasCooked);

        private void SetReadyToCookIndication(ChefActiveSpecialDishViewModel model)
        {
            // Any cook state other than the two ready states hides the hint.
            switch (model.CookStateType)
            {
                // A dish that is ready for the first time gets its own state, show_first_time, so
                // the layout can give it a distinct hint; a dish in ReadyToCook gets the plain
                // show state.
                case CookStateType.ReadyToCook:
                    _readyToCookIndicator.ToState("show");
                    break;
                case CookStateType.ReadyToCookFirstTime:
                    _readyToCookIndicator.ToState("show_first_time");
                    break;
                default:
                    _readyToCookIndicator.ToState("hide");
                    break;
            }
        }
    }
}
