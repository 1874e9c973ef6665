/*
 * Resolves the current daily bonus tutorial state, which is None or Ftue.
 */
namespace BB.Features.DailyBonus
{
    public interface IDailyBonusTutorialStateResolver
    {
        DailyBonusTutorialState GetTutorialState();
    }
}
