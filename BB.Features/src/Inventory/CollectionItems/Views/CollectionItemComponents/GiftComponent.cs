/*
 * Controls the gift marker of a collection item: the "gift_cont" node is detached from its parent
 * with its position kept, given draw order 2, and switched between states from the view model and
 * the Gift option flag.
 */
using System;
using BB.Features.Inventory.CollectionItems.Models;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.Inventory.CollectionItems.Views.CollectionItemComponents
{
    internal sealed class GiftComponent : IDisposable
    {
        private const int DrawOrder = 2;

        private readonly ControlNode _giftControl;

        private CollectionItemViewOptions _config;

        #region properties

        public AbstractNode View => _giftControl;

        #endregion properties

        public GiftComponent(AbstractNode rootNode)
        {
            _giftControl = rootNode.FindByIdAndVerify<ControlNode>("gift_cont");

            _giftControl.RemoveFromParentSavingPosition();
            _giftControl.DrawOrder = DrawOrder;
        }

        #region API

        public void SetConfigOptions(CollectionItemViewOptions config)
        {
            _config = config;
        }

        /// <summary>
        /// SetConfigOptions must come first, because the Gift flag is read here.
        /// </summary>
        public void SetData(CollectionItemViewModel viewModel)
        {
            // Without gift-center support the marker is "empty". With support and the Gift flag,
            // SetGiftBox picks the state. With support but no flag, the node keeps whatever state
            // it already had.
            if (viewModel.SupportsGiftCenter) {
                if ((_config & CollectionItemViewOptions.Gift) != 0) {
                    SetGiftBox(viewModel);
                }
            }
            else {
                _giftControl.ToState("empty");
            }
        }

        #endregion API

        public void Dispose()
        {
            _giftControl.Dispose();
        }

        private void SetGiftBox(CollectionItemViewModel viewModel)
        {
            if (viewModel.CanGift()) {
                // The shifted-down variant is chosen when the model says the gift container is
                // shifted; both variants require CanGift.
                string giftfBoxState = viewModel.IsGiftContainerShifted ? "gift_shifted_down" : "gift";
                _giftControl.ToState(giftfBoxState);
            }
            else {
                _giftControl.ToState("empty");
            }
        }
    }
}
