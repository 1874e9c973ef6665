using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.Tutorial
{
    /// <summary>
    /// Creates a tutorial popup and shows it until it closes.
    /// </summary>
    public class ShowTutorialPopupCommand : IShowTutorialPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOverlayFactory  _overlayFactory;
        
        public ShowTutorialPopupCommand(IShowPopupCommand showPopupCommand, ICreateResourceCommand createResourceCommand, IOverlayFactory overlayFactory)
        {
            _showPopupCommand = showPopupCommand;
            _createResourceCommand = createResourceCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(bool useFade,
            IViewContext viewContext, CancellationToken cancellationToken, string path = null)
            where TView : IContentViewWithResult<TResult>
        {
            // The older resource API this body was written against (a tutorial bundle id with a
            // resource path, creation with a fade, a launch context) is gone: the popup is created
            // through the resource command, from the given path or else the view type's own scene,
            // and shown through the popup command, with the view's own behaviour when a fade is
            // asked for and without a fade otherwise.
            var created = path == null
                ? await _createResourceCommand.ExecuteAsync<TView>(DownloadSettings.Default, viewContext, cancellationToken)
                : await _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, viewContext, cancellationToken);
            if (!created.IsCompleted)
            {
                return new OperationResult<TResult>();
            }

            return await _showPopupCommand.ShowPopupAsync(created.Result, viewContext, cancellationToken,
                useFade ? null : ShowingBehaviors.NoTapOutsideNoFade);
        }
    }
}
