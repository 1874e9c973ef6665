/*
 * Exposes the bonus and gifted spin modes, the spin start source and the autospin flag, plus a
 * silent autospin setter.
 */
using BB.Slots.Common.Data;

namespace BB.Slots.Common.Flow
{
	public interface ISlotStateProvider
	{
		IBonusSpinMode BonusSpins { get; }
		ISpinMode GiftedSpins { get; }

		SpinStartSource SpinStartSource { get; }
		bool IsAutospins { get; set; }

		void SetAutospinsSilent(bool isEnabled);
		void TrySetSpinStartSource(SpinStartSource newSource);
	}
}
