/*
 * Declares cancellable async creation of the options view and the settings and about popups, each
 * wrapped in an operation result, plus synchronous creation of the general settings content as a
 * UiControl.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.Assets;
using Core;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface IOptionsViewFactory
    {
        Task<IOperationResult<IOptionsView>> CreateOptionsAsync(string userId, string version, bool backToMapButtonEnabled, CancellationToken token);
        Task<OperationResult<ISettingsPopup>> CreateSettingsPopupAsync(CancellationToken token);
        Task<IOperationResult<IFaceliftAboutPopup>> CreateAboutPopupAsync(bool paymentButtonsEnabled, CancellationToken token);
        UiControl CreateSettingsPopupGeneralContent();
    }
}
