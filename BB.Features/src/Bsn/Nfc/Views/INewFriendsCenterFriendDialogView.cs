using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Bsn.Nfc.Models;
using BB.UI.Controls;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Tooltip with actions on a single friend; unfriending is raised only after the user confirms.
    /// </summary>
    public interface INewFriendsCenterFriendDialogView : ITooltip
    {
        event Action ProfileClicked;
        event Action InventoryClicked;
        event Action UnfriendConfirmed;
        event Action Closed;
        /// <summary>
        /// Chooses which confirmation prompt the tooltip shows before the confirmed action is
        /// raised.
        /// </summary>
        void SetupConfirmationTooltip(NewFriendCenterFriendDialogConfirmationType confirmationTooltipType);
        void DisableInventoryButton();
        void SetLeftPosition();
        /// <summary>
        /// Completes once the info dialog has finished hiding.
        /// </summary>
        Task HideInfoDialogAsync();
    }
}
