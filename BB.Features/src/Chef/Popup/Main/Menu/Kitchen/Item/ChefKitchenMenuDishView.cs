/*
 * Fills one kitchen menu dish cell for any dish view model type. On each data set, the base fills
 * the common fields, then the cell shows its selection state, hands the model to the presenter and
 * sets its layers' draw order. The presenter gets the root node at construction and is disposed
 * together with the view.
 */
using BB.Assets.Download;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen.Item
{
    internal class ChefKitchenMenuDishView<TViewModel>
        : ChefMenuDishViewBase<TViewModel>
        where TViewModel : ChefMenuDishViewModel
    {
        private readonly IControlComponentHolder _selectionStates;
        private readonly IChefKitchenMenuDishViewPresenter _menuDishViewPresenter;

        /// <inheritdoc />
        public ChefKitchenMenuDishView(ContainerNode rootNode
            , IHierarchicContentManager contentManager
            , IRemoteResourceLoader remoteResourceLoader
            , IChefKitchenMenuDishViewPresenter menuDishViewPresenter) :
            base(rootNode, contentManager, remoteResourceLoader)
        {
            _menuDishViewPresenter = menuDishViewPresenter;
            _menuDishViewPresenter.SetupView(rootNode);
            
            _selectionStates = _rootNode.FindById<IControlComponentHolder>("btn_dish");
            
            // ExtractLayers runs in the constructor so that ExtractedLayers is ready before
            // UpdateDrawOrder first walks it.
            ExtractLayers();
        }

        /// <inheritdoc />
        protected override void SetDataInternal(TViewModel model)
        {
            base.SetDataInternal(model);
            
            // set selection state
            _selectionStates.ToState(model.Selected
                ? "up1"
                : "up");
            
            _menuDishViewPresenter.SetData(model);
            
            UpdateDrawOrder(model.Selected);
        }
        
        private void UpdateDrawOrder(bool needToPlaceOnTop)
        {
            // reset draw order
            foreach (var l in ExtractedLayers)
            {
                // A selected cell puts 1 on every layer and an unselected cell puts 0, which lifts
                // the selected cell's layers above unselected ones in draw order.
                l.DrawOrder = (needToPlaceOnTop ? 1 : 0);
            }
        }

        /// <inheritdoc />
        protected override void OnDispose()
        {
            _menuDishViewPresenter.Dispose();
            
            base.OnDispose();
        }
    }
}
