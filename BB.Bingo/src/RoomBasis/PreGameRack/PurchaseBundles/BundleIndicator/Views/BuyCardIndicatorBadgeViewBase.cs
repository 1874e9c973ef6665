/*
 * Base badge that shows or hides itself from an item's availability and plays mode states on a
 * component found under a fixed id. SetItem and SetPromoItem set visibility; SetModeAsync jumps to
 * a mode's default state and ShowUpdateModeAnimationAsync plays a forward or back transition.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views
{
    internal class BuyCardIndicatorBadgeViewBase : RemoteResourceContentView
    {
        private const string ForwardUpdateStateIdPattern = "mode_{0}";
        private const string DefaultStateIdPattern = "mode_{0}_default";
        private const string BackUpdateStateIdPattern = "mode_{0}_back";
        private const string UpdateModeComponentHolderId = "dice_indicator";
        private readonly IControlComponentHolder _updateModeAnimationComponentHolder;
        /// <summary>
        /// Set only through SetItem or SetPromoItem; the holder uses it to choose which badges
        /// receive mode calls.
        /// </summary>
        private bool _isActive;

        protected BuyCardIndicatorBadgeViewBase(ContainerNode content, IHierarchicContentManager contentManager) : base(content, contentManager)
        {
            _updateModeAnimationComponentHolder = content.FindById<IControlComponentHolder>(UpdateModeComponentHolderId);
        }

        public bool IsActive
        {
            get => _isActive;
            private set
            {
                _isActive = value;
                Content.Visible = _isActive;
            }
        }

        /// <summary>
        /// Hides the content without touching IsActive; since _isActive starts false, a badge never
        /// given an item stays out of mode calls.
        /// </summary>
        public void Hide()
        {
            Content.Visible = false;
        }

        public virtual void SetItem(RoundItemsModel model, int modeIndex)
        {
            IsActive = model.ItemsAmountAvailable;
        }

        public virtual void SetPromoItem(RoundItemsModel model, int modeIndex)
        {
            IsActive = model.ItemsAmountAvailable;
        }

        public virtual Task SetModeAsync(int modeIndex, CancellationToken token)
        {
            // Mode 1 switches to mode_1_default.
            var stateToSwitch = string.Format(DefaultStateIdPattern, modeIndex);
            return _updateModeAnimationComponentHolder.ToStateAsync(stateToSwitch, token);
        }

        public Task ShowUpdateModeAnimationAsync(int fromModeIndex, int toModeIndex, CancellationToken token)
        {
            // Moving up or staying on the same index plays the forward state, moving down the back
            // state: 0 to 2 gives mode_2, 2 to 1 gives mode_1_back.
            var stateToSwitch = fromModeIndex <= toModeIndex ? string.Format(ForwardUpdateStateIdPattern, toModeIndex) : string.Format(BackUpdateStateIdPattern, toModeIndex);
            return _updateModeAnimationComponentHolder.ToStateAsync(stateToSwitch, token);
        }
    }
}
