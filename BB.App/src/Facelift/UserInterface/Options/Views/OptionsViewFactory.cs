/*
 * Builds the options screens. Each view except the general content is fetched through the resource
 * command, using a path from the resolver and the default download settings, and only a completed
 * result gets any setup. The settings popup comes back as fetched. The options view gets its user
 * id and version texts, and may have its back-to-map button hidden. The about popup may have its
 * payment buttons shown.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.Assets;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using JetBrains.Annotations;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    /// <summary>
    /// Creates the settings popup and its general content page from the resolver's paths.
    /// </summary>
    public class OptionsViewFactory: IOptionsViewFactory
    {
        /// <summary>
        /// Set once in the constructor and shared by all the create methods. Only the general
        /// content uses the UI factory.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOptionsAssetsPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        
        public OptionsViewFactory(
            [NotNull] ICreateResourceCommand createResourceCommand,
            [NotNull] IOptionsAssetsPathResolver pathResolver,
            [NotNull] IUiFactory uiFactory)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// The popup is downloaded as a resource, so the call can fail or be cancelled through the
        /// token.
        /// </summary>
        public Task<OperationResult<ISettingsPopup>> CreateSettingsPopupAsync(
            CancellationToken token)
        {
            var viewPath = _pathResolver.GetSettingsPopupPath();
            return _createResourceCommand.ExecuteAsync<ISettingsPopup>(
                viewPath,
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// A failed or cancelled result is returned unchanged, so the caller must check it before
        /// using the view.
        /// </summary>
        public async Task<IOperationResult<IOptionsView>> CreateOptionsAsync(string userId, string version, bool backToMapButtonEnabled, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IOptionsView>(
                _pathResolver.GetOptionsPath(),
                DownloadSettings.Default,
                token);
            // Result is only read after this check, so an incomplete download never has the
            // setters called on it.
            if (result.IsCompleted)
            {
                result.Result.SetUserId(userId);
                result.Result.SetVersion(version);
                // The button is hidden only when the flag is false, which removes it from layout
                // as well as from view.
                if (!backToMapButtonEnabled)
                {
                    result.Result.HideBackToMapButton();
                }
            }

            return result;
        }

        public async Task<IOperationResult<IFaceliftAboutPopup>> CreateAboutPopupAsync(bool paymentButtonsEnabled, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IFaceliftAboutPopup>(
                _pathResolver.ResolveAboutPopupPath(),
                DownloadSettings.Default,
                token);
            // Both must hold: with paymentButtonsEnabled false, or an incomplete result, the popup
            // is returned without the payment buttons being shown.
            if (result.IsCompleted && paymentButtonsEnabled)
            {
                result.Result.ShowPaymentButtons();
            }

            return result;
        }

        /// <summary>
        /// The general content is built at once through the UI factory, with no download step.
        /// </summary>
        public UiControl CreateSettingsPopupGeneralContent()
        {
            var contentPath = _pathResolver.GetSettingsContentPath();
            return _uiFactory.Create<UiControl>(contentPath, true);
        }
    }
}
