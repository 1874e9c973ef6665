/*
 * Exposes an Updated event that carries a daily bonus model to subscribers.
 */
using BB.Features.DailyBonus.Models;
using System;

namespace BB.Features.DailyBonus
{
  public interface IDailyBonusEventProducer
  {
    event Action<DailyBonusModel> Updated;
  }
}
