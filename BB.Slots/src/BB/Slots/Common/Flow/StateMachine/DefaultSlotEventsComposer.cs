/*
 * Builds slot state-machine events from the processor data of one spin. Each TryCompose method
 * looks for its data type with GetFirstOfTypeOrDefault. If it finds it, the method fills an event
 * and returns true; if not, it sets the event to null and returns false. Start events carry the
 * bonus spins winnings from GetBonusSpinsWinnings, while restore events carry zero.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Events;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Flow.Modules.PickGame.Events;
using BB.Slots.Common.Flow.Modules.Spin.Events;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Data;

namespace BB.Slots.Common.Flow.StateMachine
{
	internal static class DefaultSlotEventsComposer
	{
		/// <summary>
		/// Always returns an event; BonusTotalWin is 0 when no bonus spin data is present.
		/// </summary>
		public static IStartRegularSpinsEvent ComposeRegularSpinsEvent(IReadOnlyList<IFlowProcessorData> data)
		{
			var bonusTotalWin = GetBonusSpinsWinnings(data);
			return new StartRegularSpinsEvent
			{
				BonusTotalWin = bonusTotalWin
			};
		}

		/// <summary>
		/// A start event sets IsRestore to false and adds the current bonus spin winnings to
		/// BwwStartData.
		/// </summary>
		public static bool TryComposeBigWinWheelsStart(IReadOnlyList<IFlowProcessorData> data, out IStartBigWinWheelsEvent slotEvent)
		{
			var bwwStartData = data.GetFirstOfTypeOrDefault<BigWinWheelsStartData>();
			if (bwwStartData != null)
			{
				slotEvent = new StartBigWinWheelsEvent
				{
					IsRestore = false,
					BwwStartData = bwwStartData,
					BonusTotalWin = GetBonusSpinsWinnings(data)
				};
				return true;
			}

			slotEvent = null;
			return false;
		}

		/// <summary>
		/// A restore event sets BonusTotalWin to 0 instead of summing bonus winnings, even if bonus
		/// data is present.
		/// </summary>
		public static bool TryComposeBigWinWheelsRestore(IReadOnlyList<IFlowProcessorData> data, out IStartBigWinWheelsEvent slotEvent)
		{
			var bwwRestoreData = data.GetFirstOfTypeOrDefault<BigWinWheelsRestoreData>();
			if (bwwRestoreData != null)
			{
				slotEvent = new StartBigWinWheelsEvent
				{
					IsRestore = true,
					BwwRestoreData = bwwRestoreData,
					BonusTotalWin = 0L
				};
				return true;
			}

			slotEvent = null;
			return false;
		}

		/// <summary>
		/// Checks mini, then scatter, then wheel start data, and the first one found wins. If
		/// several are present, only that one field of the event is set. For example, with both
		/// mini and wheel data, WheelStartData stays unset.
		/// </summary>
		public static bool TryComposePickGameStart(IReadOnlyList<IFlowProcessorData> data, out IStartPickGameEvent slotEvent)
		{
			var miniStartData = data.GetFirstOfTypeOrDefault<MiniGameStartData>();
			if (miniStartData != null)
			{
				slotEvent = new StartPickGameEvent
				{
					IsRestore = false,
					MiniStartData = miniStartData,
					BonusTotalWin = GetBonusSpinsWinnings(data)
				};
				return true;
			}

			var scatterStartData = data.GetFirstOfTypeOrDefault<ScatterGameStartData>();
			if (scatterStartData != null)
			{
				slotEvent = new StartPickGameEvent
				{
					IsRestore = false,
					ScatterStartData = scatterStartData,
					BonusTotalWin = GetBonusSpinsWinnings(data)
				};
				return true;
			}

			var wheelBonusStartData = data.GetFirstOfTypeOrDefault<WheelBonusStartData>();
			if (wheelBonusStartData != null)
			{
				slotEvent = new StartPickGameEvent
				{
					IsRestore = false,
					WheelStartData = wheelBonusStartData,
					BonusTotalWin = GetBonusSpinsWinnings(data)
				};
				return true;
			}
			slotEvent = null;
			return false;
		}

		/// <summary>
		/// Uses the same mini, scatter, wheel priority as the start composer; the restore event
		/// sets only the matching restore field and a zero win.
		/// </summary>
		public static bool TryComposePickGameRestore(IReadOnlyList<IFlowProcessorData> data, out IStartPickGameEvent slotEvent)
		{
			var miniRestoreData = data.GetFirstOfTypeOrDefault<MiniGameRestoreData>();
			if (miniRestoreData != null)
			{
				slotEvent = new StartPickGameEvent
				{
					IsRestore = true,
					MiniRestoreData = miniRestoreData,
					BonusTotalWin = 0L
				};
				return true;
			}

			var scatterRestoreData = data.GetFirstOfTypeOrDefault<ScatterGameRestoreData>();
			if (scatterRestoreData != null)
			{
				slotEvent = new StartPickGameEvent
				{
					IsRestore = true,
					ScatterRestoreData = scatterRestoreData,
					BonusTotalWin = 0L
				};
				return true;
			}

			var wheelRestoreData = data.GetFirstOfTypeOrDefault<WheelBonusRestoreData>();
			if (wheelRestoreData != null)
			{
				slotEvent = new StartPickGameEvent
				{
					IsRestore = true,
					WheelRestoreData = wheelRestoreData,
					BonusTotalWin = 0L
				};
				return true;
			}

			slotEvent = null;
			return false;
		}

		/// <summary>
		/// Succeeds whenever BigWinPopupData is present; the event also carries any bonus spin
		/// winnings from the same data.
		/// </summary>
		public static bool TryComposeBigWinEvent(IReadOnlyList<IFlowProcessorData> data, out StartBigWinEvent slotEvent)
		{
			var popupData = data.GetFirstOfTypeOrDefault<BigWinPopupData>();
			if (popupData != null)
			{
				slotEvent = new StartBigWinEvent
				{
					Data = popupData,
					BonusTotalWin = GetBonusSpinsWinnings(data)
				};
				return true;
			}
			slotEvent = null;
			return false;
		}

		/// <summary>
		/// Succeeds only when SpinsCount is above zero, so a bonus data entry with 0 spins returns
		/// false. IsRestore is taken straight from isFirstEvent.
		/// </summary>
		public static bool TryComposeBonusSpinsStart(IReadOnlyList<IFlowProcessorData> data, bool isFirstEvent, bool isSuspended, out StartBonusSpinsEvent slotEvent)
		{
			var bonusData = data.GetFirstOfTypeOrDefault<BonusSpinResultData>();
			if (bonusData != null && bonusData.SpinsCount > 0)
			{
				slotEvent = new StartBonusSpinsEvent
				{
					IsRestore = isFirstEvent,
					IsSuspended = isSuspended,
					BonusData = bonusData
				};
				return true;
			}

			slotEvent = null;
			return false;
		}

		/// <summary>
		/// Adds BonusWinnings and, only when bonus spin data exists, BonusPaylineData.CoinsWon. For
		/// example, 500 and 120 give 620. Payline data with no bonus spin data gives 0.
		/// </summary>
		private static long GetBonusSpinsWinnings(IReadOnlyList<IFlowProcessorData> data)
		{
			long bonusTotalWin = 0L;
			var bonusData = data.GetFirstOfTypeOrDefault<BonusSpinResultData>();
			if (bonusData != null)
			{
				bonusTotalWin += bonusData.BonusWinnings;
				var paylineData = data.GetFirstOfTypeOrDefault<BonusPaylineData>();
				if (paylineData != null)
					bonusTotalWin += paylineData.CoinsWon;
			}

			return bonusTotalWin;
		}
	}
}
