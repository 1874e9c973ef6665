/*
 * Takes a daily bonus model to dispatch, the same model type that IDailyBonusEventProducer.Updated
 * carries.
 */
using BB.Features.DailyBonus.Models;

namespace BB.Features.DailyBonus
{
  public interface IDailyBonusEventDispatcher
  {
    void Dispatch(DailyBonusModel model);
  }
}
