/*
 * Steps of the daily bonus tutorial: lobby, collect and spin.
 */
namespace BB.Features.DailyBonus
{
    public enum DailyBonusTutorialStep
    {
        LobbyStep,
        CollectStep,
        SpinStep,
    }
}
