using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.Views;
using Core;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.StyleUi
{
    public interface IStyleUiViewFactory
    {
        /// <summary>
        /// Tries to create <see cref="IStyleUiRemoteView"/>
        /// </summary>
        /// <param name="styleUi">Model for view creation</param>
        /// <param name="view">Created view</param>
        /// <param name="ignoreMinorErrors">If it's set to true then view will be created even in case of minor errors</param>
        /// <returns>True if no errors during creation</returns>
        bool TryCreateRemoteView(StyleUiModel styleUi, out IStyleUiRemoteView view, bool ignoreMinorErrors = false);

        /// <summary>
        /// Tries to create <see cref="IStyleUiRemoteView"/>
        /// </summary>
        /// <param name="styleUi">Model for view creation</param>
        /// <param name="size">Specific size for view</param>
        /// <param name="view">Created view</param>
        /// <param name="ignoreMinorErrors">If it's set to true then view will be created even in case of minor errors</param>
        /// <returns>True if no errors during creation</returns>
        bool TryCreateRemoteView(StyleUiModel styleUi, Size size, out IStyleUiRemoteView view, bool ignoreMinorErrors = false);

        /// <summary>
        /// Creates <see cref="IStyleUiView"/> as result operation with possible errors
        /// </summary>
        /// <param name="styleUi">Model for view creation</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>Operation with result view and errors</returns>
        Task<IOperationResult<IStyleUiView>> CreateViewAsync(StyleUiModel styleUi, CancellationToken token);

        /// <summary>
        /// Creates <see cref="IStyleUiView"/> as result operation with possible errors
        /// </summary>
        /// <param name="styleUi">Model for view creation</param>
        /// <returns>Operation with result view and errors</returns>
        IOperationResult<IStyleUiView> CreatePreloadedView(StyleUiModel styleUi);


        /// <summary>
        /// Creates <see cref="IStyleUiView"/> as result operation with possible errors
        /// </summary>
        /// <param name="styleUi">Model for view creation</param>
        /// <param name="ignoreMinorErrors">If it's set to true then view will be created even in case of minor errors</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>Operation with result view and errors</returns>
        Task<IOperationResult<IStyleUiView>> CreateViewAsync(StyleUiModel styleUi, bool ignoreMinorErrors, CancellationToken token);
    }
}
