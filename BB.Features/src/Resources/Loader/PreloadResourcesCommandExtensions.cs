/*
 * Adds an ExecuteAsync extension on the preload resources command that passes its five arguments
 * straight through and returns that call's task.
 */
using BB.Controllers;
using PackageAttributes;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Loader
{
    public static class PreloadResourcesCommandExtensions
    {
        /// <summary>The form CityDisconnectCommand calls: showLoader is the overlay of the written command.</summary>
        public static Task<bool> ExecuteAsync(this IPreloadResourcesCommand command, Checkpoints checkpoint,
            IViewContext viewContext, CancellationToken cancellationToken, PreloadMode mode, bool showLoader)
        {
            // Nothing is awaited or wrapped here, so the caller gets the command's own task,
            // including its result or fault.
            return command.ExecuteAsync(checkpoint, viewContext, cancellationToken, mode, showLoader);
        }
    }
}
