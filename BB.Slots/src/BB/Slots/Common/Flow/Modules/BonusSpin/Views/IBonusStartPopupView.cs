/*
 * Bonus start popup set up through separate setters for spin count, win type, bonus type,
 * multiplier and progressive level; it is also a validatable slot view.
 */
using Monosyne;
using BB.Assets;
using BB.Controllers;
using BB.Slots.Common.Views;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Views
{
	public enum BonusStartSpinsWinType
	{
		First,
		Additional,
		SuperBonus
	}

	public interface IBonusStartPopupView : IContentViewWithResult<Unit>, ICancallable, IValidatableSlotView
	{
		void WithSpinsCount(int count);
		void WithSpinsWinType(BonusStartSpinsWinType spinsWinType);
		void WithBonusSpinType(int bonusType);
		void WithMultiplier(int multiplier);
		void WithProgressiveLevel(int level);
	}
}
