/*
 * Asynchronous form of the external-or-built-in view choice: the constructor checks once whether
 * the content provider holds the external path. CreateAsync then runs the resource command on the
 * external path, the built-in path, or, without a built-in path, the type alone. Results come back
 * as an OperationResult, and the two creation steps are virtual so a subclass can replace either
 * one.
 */
using BB.Assets;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Factories
{
    internal class BuiltinIfNoExternalViewFactoryAsync<TView>
        where TView : IContentView
    {
        private readonly string _externalPath;
        private readonly string _builtinPath;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly bool _hasExternalView;

        public BuiltinIfNoExternalViewFactoryAsync(string externalPath, string builtinPath, IContentProvider contentProvider, ICreateResourceCommand createResourceCommand)
        {
            _externalPath = externalPath;
            _builtinPath = builtinPath;
            _createResourceCommand = createResourceCommand;
            // Checked once; later content changes do not affect which branch CreateAsync takes.
            _hasExternalView = contentProvider.Contains(ResourceMetadataUtils.GetContentNodeKey(externalPath));
        }
        
        public Task<OperationResult<TView>> CreateAsync(CancellationToken cancellationToken)
        {
            if (!_hasExternalView)
            {
                return CreateBuiltinViewAsync(cancellationToken);
            }

            return CreateExternalViewAsync(cancellationToken);
        }

        /// <summary>
        /// Runs only when the external view is absent.
        /// </summary>
        protected virtual Task<OperationResult<TView>> CreateBuiltinViewAsync(CancellationToken cancellationToken)
        {
            if (!string.IsNullOrEmpty(_builtinPath))
            {
                return _createResourceCommand.ExecuteAsync<TView>(_builtinPath, DownloadSettings.Default, cancellationToken);
            }

            // An empty or null built-in path makes the command create the resource by type alone.
            return _createResourceCommand.ExecuteAsync<TView>(DownloadSettings.Default, cancellationToken);
        }

        protected virtual Task<OperationResult<TView>> CreateExternalViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<TView>(_externalPath, DownloadSettings.Default, cancellationToken);
        }
    }
}
