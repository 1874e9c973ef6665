/*
 * Creates the default daubers for the user and for the opponent as content views. Each is chosen
 * by theme name and returned as a cancellable operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Factories
{
	internal interface IPvpDauberViewsFactory
	{
		Task<IOperationResult<IContentView>> CreateDefaultUserDauberAsync(string themeName, CancellationToken token);

		Task<IOperationResult<IContentView>> CreateDefaultOpponentDauberAsync(string themeName, CancellationToken token);
	}
}
