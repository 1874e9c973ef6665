/*
 * Asks for the no-balance tooltip; the request carries no data and only needs completing.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal class HiddenObjectsShowNoBalanceTooltipRequest : ExecutionRequest
    {
        
    }
}
