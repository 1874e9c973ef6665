/*
 * Creates the module's three views. The pre-round widget and the puzzle rack are created
 * asynchronously, take a cancellation token and come wrapped in IOperationResult. The cards rack
 * view is returned synchronously, with no token and no result wrapper.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards.Views;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles.Views;
using BB.Bingo.RoomModules.CollectionMechanics.PreRound.Views;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common
{
	internal interface ICollectionMechanicsViewFactory
	{
		Task<IOperationResult<ICollectionMechanicsPreRoundWidgetView>> CreatePreRoundWidgetViewAsync(CancellationToken token);
		
		Task<IOperationResult<IPuzzleRackView>> CreatePuzzleRackViewAsync(CancellationToken token);
		
		ICollectionRackView CreateCardsRackView();
	}
}
