/*
 * Creates flag views from a flag id under the built-in inventory flags folder. Create builds one
 * directly through IUiFactory, while CreateAsync loads it through the resource command with
 * default download settings and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Features.Passport.Elements.Flags
{
    public class FlagViewFactory : IFlagViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ICreateResourceCommand _createResourceCommand;

        public FlagViewFactory(IUiFactory uiFactory, ICreateResourceCommand createResourceCommand)
        {
            _uiFactory = uiFactory;
            _createResourceCommand = createResourceCommand;
        }

        public IFlagView Create(string flagId)
        {
            // A flag id "x" gives "builtin/features/inventory/inventory_flags/x.object"; a null id
            // interpolates as empty and gives ".../.object".
            return _uiFactory.Create<IFlagView>(
                "builtin/features/inventory/inventory_flags/" + $"{flagId}.object", true);
        }

        public Task<OperationResult<IFlagView>> CreateAsync(string flagId, CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IFlagView>("builtin/features/inventory/inventory_flags/" + $"{flagId}.object", DownloadSettings.Default, cancellationToken);
        }
    }
}
