using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.CollectionPass.WinningPopup.Popup;

namespace BB.Features.CollectionPass.WinningPopup
{
    public interface ICollectionPassWinningPopupCommand
    {
        /// <summary>
        /// Provides view and handles user interaction.
        /// </summary>
        /// <param name="controller">Parent controller.</param>
        /// <param name="parameters">Parameters used to fill <see cref="ICollectionPassWinningPopup"/></param>
        /// <param name="token">Token indicating cancellation of operation.</param>
        /// <returns>Task indicating result of operation.</returns>
        Task ExecuteAsync(
            ControllerBase controller,
            IViewContext viewContext,
            CollectionPassWinningPopupParameters parameters,
            CancellationToken token
        );
    }
}
