/*
 * Carries the player's event-symbol balance as a single readonly value.
 */
namespace BB.Features.PickCrab.Common.Models
{
    public class PickCrabInventoryModel
    {
        public readonly int EventSymbolsBalance;

        public PickCrabInventoryModel(int eventSymbolsBalance)
        {
            EventSymbolsBalance = eventSymbolsBalance;
        }
    }
}
