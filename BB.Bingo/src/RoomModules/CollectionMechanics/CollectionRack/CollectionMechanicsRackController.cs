/*
 * Picks which rack controller the room runs. On start it reads the session city's collection type
 * and creates a PuzzleRackController for puzzle cities or a CollectionRackController otherwise.
 * Either one is added as a child of this controller with no parameters, sharing its view context
 * and canvas. Initialization, stop and dispose do nothing here.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;

namespace BB.Bingo.RoomModules.CollectionMechanics.CollectionRack
{
    internal class CollectionMechanicsRackController : ControllerBase
    {
        private readonly IBingoSession _bingoSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        
        public CollectionMechanicsRackController(
            IBingoSession bingoSession,
            ICreateControllerCommand createControllerCommand)
        {
            _bingoSession = bingoSession;
            _createControllerCommand = createControllerCommand;
        }
        
        public override bool HasFastInitialization => true;
        protected override void OnInitialize() { }

        protected override void OnStart()
        {
            // Only Puzzle takes the puzzle branch; CollectionCards and any other collection type
            // fall through to the cards rack controller.
            if (_bingoSession.City.CollectionType == CollectionType.Puzzle)
            {   
                _createControllerCommand.CreateAndAddController<PuzzleRackController>(this, null, ViewContext, Canvas);
            }
            else
            {
                _createControllerCommand.CreateAndAddController<CollectionRackController>(this, null, ViewContext, Canvas);
            }
        }

        protected override void OnStop() { }
        protected override void OnDispose() { }
    }
}
