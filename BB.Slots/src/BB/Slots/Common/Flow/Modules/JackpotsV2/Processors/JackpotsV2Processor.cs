/*
 * Converts a spin result into jackpot data. It prefers the model from the first jackpot frame over
 * the one in the actions, and attaches win details when a jackpot brag feed post is present.
 */
using System.Linq;
using BB.Features.Feed.Model;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Processors
{
	public class JackpotsV2Processor : IFlowProcessor
	{
		public IFlowProcessorData ProcessData(SpinResultModel data)
		{
			JackpotsV2FrameModel firstOfTypeOrDefault = Utils.GetFirstOfTypeOrDefault<JackpotsV2FrameModel>(data.Frames);
			// Returns empty data only when neither a frame nor the actions carry jackpots.
			if (firstOfTypeOrDefault == null && !data.Actions.HasJackpotsV2)
			{
				return EmptyFlowProcessorData.Instance;
			}
			FeedpostModel feedpostModel = data.Actions.Actions.SelectMany((ActionModel a) => a.BragInfo).FirstOrDefault((FeedpostModel bi) => bi.Type == FeedpostEventType.JackpotsV2);
			JackpotsV2Model jackpotsV2Model = firstOfTypeOrDefault?.JackpotsV2Model ?? data.Actions.JackpotsV2.JackpotsV2;
			// The won jackpot's index is the first key the WinningJackpots dictionary enumerates.
			// It stays 0 when that map is null or empty.
			int result = 0;
			if (jackpotsV2Model.WinningJackpots != null)
			{
				foreach (int key in jackpotsV2Model.WinningJackpots.Keys)
				{
					result = key;
					break;
				}
			}
			WinningJackpotInfo winInfo = null;
			if (feedpostModel?.Brag != null)
			{
				// A missing or unparsable win_amount leaves the amount at 0.
				long.TryParse((feedpostModel.Brag.TryGetValue("win_amount", out var value) ? value.ToString() : null) ?? "", out var result2);
				winInfo = new WinningJackpotInfo
				{
					Index = result,
					SharingData = feedpostModel,
					Amount = result2
				};
			}
			return new Data.JackpotsV2Data(jackpotsV2Model, winInfo);
		}
	}
}
