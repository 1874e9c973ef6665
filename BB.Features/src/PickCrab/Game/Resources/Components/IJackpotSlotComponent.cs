/*
 * Configures the jackpot slot panel with two prize values, maximum and fact.
 */
namespace BB.Features.PickCrab.Game.Resources.Components
{
    internal interface IJackpotSlotComponent
    {
        void SetupSlotPanel(int maxPrize, int factPrize);
    }
}
