/*
 * Creates the communal symbol views. Every call is asynchronous, takes a cancellation token and
 * comes wrapped in OperationResult, except the card symbol item view, which is returned directly.
 * That item view is the same type the animator receives through an ObjectPool. The mod show
 * animation comes back typed only as a generic playable content view.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
	internal interface ICommunalSymbolViewsFactory
	{
		Task<OperationResult<ICommunalSymbolRoundFeatureBarView>> CreateRoundFeatureBarViewAsync(CancellationToken token);
		Task<OperationResult<ICommunalSymbolRoundSymbolView>> CreateRoundSymbolViewAsync(CancellationToken token);
		Task<OperationResult<ICommunalSymbolCardSymbolView>> CreateCardSymbolViewAsync(CancellationToken token);
		ICommunalSymbolCardSymbolItemView CreateCardSymbolItemView();
		Task<OperationResult<ICommunalSymbolCardWaveEffectView>> CreateCardWaveEffectViewAsync(CancellationToken token);
		Task<OperationResult<IPlayableContentView>> CreateModShowAnimationViewAsync(CancellationToken token);
	}
}
