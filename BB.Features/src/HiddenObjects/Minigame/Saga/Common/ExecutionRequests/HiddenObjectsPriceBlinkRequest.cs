/*
 * Asks for a price blink; IsSale is fixed when the request is built, not read when it is handled.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal class HiddenObjectsPriceBlinkRequest : ExecutionRequest
    {
        public readonly bool IsSale;

        public HiddenObjectsPriceBlinkRequest(bool isSale)
        {
            IsSale = isSale;
        }
    }
}
