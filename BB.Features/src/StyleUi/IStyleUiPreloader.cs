using BB.Features.StyleUi.Common.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.StyleUi
{
    public interface IStyleUiPreloader
    {
        /// <summary>
        /// Preloads resources for styleUi
        /// </summary>
        /// <param name="styleUiModel">StyleUi for resources preloading</param>
        /// <param name="ignoreMinorErrors">If it's set to true then method will return success even in case of minor errors</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>True if preloading was successful, otherwise true in the case of ignoreErrors = true</returns>
        Task<bool> PreloadAsync(StyleUiModel styleUiModel, bool ignoreMinorErrors, CancellationToken token);

        /// <summary>
        /// Preloads resources for several StyleUi
        /// </summary>
        /// <param name="styleUiModels">StyleUis for resources preloading</param>
        /// <param name="ignoreMinorErrors">If it's set to true then method will return success even in case of minor errors</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>
        /// True if preloading of every <paramref name="styleUiModels"/> was successful,
        /// otherwise true in the case of ignoreErrors = true
        /// </returns>
        Task<bool> PreloadManyAsync(StyleUiModel[] styleUiModels, bool ignoreMinorErrors, CancellationToken token);
    }
}
