/*
 * Carries one spin's jackpot model plus optional win details. WinInfo stays null when nothing was
 * won, as in view updates built from stored progress.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Data
{
	public class JackpotsV2Data : IFlowProcessorData
	{
		public readonly JackpotsV2Model JackpotsV2Model;

		public readonly WinningJackpotInfo WinInfo;

		public JackpotsV2Data(JackpotsV2Model jackpotsV2Model, WinningJackpotInfo winInfo = null)
		{
			JackpotsV2Model = jackpotsV2Model;
			WinInfo = winInfo;
		}
	}
}
