/*
 * Creates content views of a requested type, and every overload returns an OperationResult. The
 * overloads differ in whether a path is given, whether an initialize flag or a view context is
 * passed, and which download settings apply. Two default members forward to the overload that
 * takes a path, settings and a token, passing DownloadSettings.Default, so implementers need only
 * supply the abstract overloads.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Resources.Remote.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources
{
    public interface ICreateResourceCommand
    {
        /// <summary>
        /// With no path, the type argument is the only input that names the view to create.
        /// </summary>
        Task<OperationResult<TResource>> ExecuteAsync<TResource>(DownloadSettings settings, CancellationToken token)
            where TResource : IContentView;

        Task<OperationResult<TResource>> ExecuteAsync<TResource>(DownloadSettings settings, IViewContext viewContext, CancellationToken token)
            where TResource : IContentView;

        /// <summary>
        /// Both default members below that take only a path forward here, so any change to this
        /// overload's behavior also changes theirs.
        /// </summary>
        Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, DownloadSettings settings, CancellationToken token)
            where TResource : IContentView;

        /// <summary>
        /// The form with a path alone (BB.App's star gained popup): the default download settings.
        /// </summary>
        Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, CancellationToken token)
            where TResource : IContentView => ExecuteAsync<TResource>(path, DownloadSettings.Default, token);

        Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, DownloadSettings settings, IViewContext viewContext, CancellationToken token)
            where TResource : IContentView;

        /// <summary>
        /// The form BB.Bingo's announcer command calls: the default download settings.
        /// </summary>
        Task<OperationResult<TResource>> CreateAsync<TResource>(string path, CancellationToken token)
            where TResource : IContentView => ExecuteAsync<TResource>(path, DownloadSettings.Default, token);

        /// <summary>
        /// Adds an initialize flag to the path form; the next overload also takes a view context.
        /// </summary>
        Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, bool initialize, DownloadSettings settings, CancellationToken token)
            where TResource : IContentView;

        Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, bool initialize, DownloadSettings settings, IViewContext viewContext, CancellationToken token)
            where TResource : IContentView;
    }
}
