/*
 * Outcomes of the free round popup; None is 0, the enum's default value.
 */
namespace BB.Features.CityFreeRounds.Views
{
    public enum FreeRoundPopupResult
    {
        None,
        Play
    }
}
