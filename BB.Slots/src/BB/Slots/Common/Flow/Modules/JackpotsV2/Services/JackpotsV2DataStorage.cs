/*
 * Keeps the latest jackpot model and the one before it, refreshed either from slot data or from
 * per-spin processor data. Each update moves the current model into PrevInfo, stores the new one
 * and raises ProgressUpdated with both, so listeners can compare old and new progress.
 * HasJackpotsV2 is true while the stored current model is not null.
 */
namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Services
{
	using System;
	using System.Collections.Generic;
	using Common.Services;
	using Data;
	using Graph;
	using Networking.Models.Machine;
	using Networking.Models.SpinResult;
	using Common.Processors;

	public class JackpotsV2DataStorage : IJackpotsV2DataStorage, BB.Slots.Common.Flow.Modules.Common.Services.ISpinDataUpdateCollector, BB.Slots.Common.Flow.Modules.Common.Services.ISlotDataUpdateCollector
	{
		public bool HasJackpotsV2 => CurrentInfo != null;

		public event Action<JackpotsV2Model?, JackpotsV2Model?> ProgressUpdated = (current, prev) => { };

		public JackpotsV2Model? CurrentInfo { get; private set; }

		public JackpotsV2Model? PrevInfo { get; private set; }

		public void Collect(SlotCityModel slotModel)
		{
			if(!slotModel.PlayerState.HasJackpotsV2)
				return;

			PrevInfo = CurrentInfo;
			CurrentInfo = slotModel.PlayerState.JackpotV2;
			ProgressUpdated(CurrentInfo, PrevInfo);
		}

		public void Collect(IReadOnlyList<IFlowProcessorData> spinData)
		{
			JackpotsV2Data? data = spinData.GetFirstOfTypeOrDefault<JackpotsV2Data>();
			// A spin that carries no jackpot data leaves both models as they are and raises no
			// event.
			if(data == null)
				return;

			PrevInfo = CurrentInfo;
			CurrentInfo = data.JackpotsV2Model;
			ProgressUpdated(CurrentInfo, PrevInfo);
		}
	}
}
