/*
 * Loads the view shown for a completed lap, choosing its resource path from a theme name.
 */
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Dice.Multiboard.Factories
{
    internal class MultiboardViewsFactory : IMultiboardViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDicePathResolver _dicePathResolver;

        public MultiboardViewsFactory(ICreateResourceCommand createResourceCommand, IDicePathResolver dicePathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _dicePathResolver = dicePathResolver;
        }

        public Task<IOperationResult<IDiceAnimView>> CreateCompleteLapFlyItemAsync(string themeName, System.Threading.CancellationToken token)
        {
            // Resolves the theme's complete-lap fly item path and runs the create-resource command
            // with default download settings and the caller's token. It then re-wraps the
            // operation result as IOperationResult<IDiceAnimView>, and nothing is awaited in this
            // method.
            return _createResourceCommand.ExecuteAsync<IDiceAnimView>(_dicePathResolver.ResolveCompleteLapFlyItem(themeName), Resources.Remote.Models.DownloadSettings.Default, token).AsInterfaceAsync<IDiceAnimView>();
        }
    }
}
