/*
 * Shows a popup asking for an app update and opens the marketplace update page when update is
 * tapped. Creating and showing are separate calls, so the popup can be set to its mode and
 * subscribed to before it appears, and the handler is detached and the popup disposed afterwards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.ErrorHandling
{
    public class ShowUpdatePopupCommand : IShowUpdatePopupCommand
    {
        private readonly IApplicationMarketplace _applicationMarketplace;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowUpdatePopupCommand(
            IApplicationMarketplace applicationMarketplace,
            IShowPopupCommand showPopupCommand)
        {
            _applicationMarketplace = applicationMarketplace;
            _showPopupCommand = showPopupCommand;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token, UpdatePopupType type)
        {
            OperationResult<IUpdatePopup> popupResult = await _showPopupCommand
                .CreatePopupAsync<IUpdatePopup, Unit>(viewContext, token);
            // If creation did not complete, nothing is shown and nothing needs disposing.
            if (popupResult.IsCompleted)
            {
                IUpdatePopup popup = popupResult.Result;
                // Any type other than NoLongerSupport shows the update-to-play variant.
                if (type == UpdatePopupType.NoLongerSupport)
                {
                    popup.AsNoLongerSupport();
                }
                else
                {
                    popup.AsUpdateToPlay();
                }
                try
                {
                    popup.UpdateClicked += OnUpdateClicked;
                    await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, ShowingBehaviors.DefaultNoTapOutside);
                }
                finally
                {
                    // This runs even when showing throws or is cancelled, so the handler is always
                    // detached and the popup created above is disposed here.
                    popup.UpdateClicked -= OnUpdateClicked;
                    popup.Dispose();
                }
            }
        }

        private void OnUpdateClicked()
        {
            _applicationMarketplace.OpenUpdatePage();
        }
    }
}
