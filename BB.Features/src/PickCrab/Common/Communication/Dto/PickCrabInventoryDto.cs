/*
 * Carries the event-symbol balance, the only inventory value sent.
 */
namespace BB.Features.PickCrab.Common.Communication.Dto
{
    public class PickCrabInventoryDto
    {
        public int eventSymbolsBalance;
    }
}
