/*
 * Context for Bingo 90 flows, carrying only the controller given at construction, held in a
 * read-only field.
 */
using BB.Controllers;

namespace BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder
{
    internal class Bingo90FlowContext
    {
        public readonly ControllerBase ResponsibleController;

        public Bingo90FlowContext(ControllerBase responsibleController)
        {
            this.ResponsibleController = responsibleController;
        }
    }
}
