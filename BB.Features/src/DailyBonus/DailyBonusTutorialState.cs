/*
 * Daily bonus tutorial states: None, which is the default zero value, or Ftue.
 */
namespace BB.Features.DailyBonus
{
    public enum DailyBonusTutorialState
    {
        None,
        Ftue
    }
}
