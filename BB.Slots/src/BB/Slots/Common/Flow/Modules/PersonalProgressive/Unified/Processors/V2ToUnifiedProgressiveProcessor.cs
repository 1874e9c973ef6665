/*
 * Turns a spin result's personal progressive V2 action into unified progressive data for the flow,
 * or returns the shared empty instance when the action is absent. The first listed winning jackpot
 * is marked on the matching quest, together with the scattered coins won and any scattered-jackpot
 * brag post. Frame data from the first V2 frame is then appended.
 */
using System.Linq;
using BB.Features.Feed.Model;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Processors
{
    internal class V2ToUnifiedProgressiveProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            if (data.Actions.HasPersonalProgressiveV2Action)
            {
                PersonalProgressV2ActionModel progressiveModel = data.Actions.PersonalProgressiveV2Action.PersonalProgressiveV2;
                // -1 means no winner, so the quest lookup below matches no quest with a
                // non-negative index unless a jackpot is confirmed.
                var winningIndex = -1;
                var winAmount = 0;
                FeedpostModel sharingData = null;
                if (!progressiveModel.WinningJackpots.IsNullOrEmpty())
                {
                    PaylineFrameModel scatteredFrame = data.Frames.GetFirstOfTypeOrDefault<PaylineFrameModel>();
                    // A jackpot counts only when a payline frame with scattered symbols is
                    // present; otherwise no quest is flagged even if jackpots are listed. Example:
                    // WinningJackpots [2, 0] with 5000 coins won marks quest 2 with WinAmount 5000
                    // and leaves quest 0 unflagged.
                    if (scatteredFrame is {HasScatteredSymbols: true})
                    {
                        winningIndex = progressiveModel.WinningJackpots.First();
                        sharingData = data.Actions.Actions
                                          .SelectMany(a => a.BragInfo)
                                          .FirstOrDefault(bi => bi.Type == FeedpostEventType.ScatteredJackpot);
                        winAmount = scatteredFrame.ScatteredSymbols.CoinsWon;
                    }
                }

                var progressiveData = ProgressiveDataUtils.ExtractProgressiveData(progressiveModel);
                var quest = progressiveData.Quests.FirstOrDefault(q => q.Index == winningIndex);
                if (quest != null)
                {
                    quest.IsWinning = true;
                    quest.WinAmount = winAmount;
                    quest.SharingData = sharingData;
                }
                ProgressiveDataUtils.AppendFrameData(progressiveData, data.Frames.GetFirstOfTypeOrDefault<PersonalProgressiveV2FrameModel>());
                return progressiveData;
            }
            return EmptyFlowProcessorData.Instance;
        }
    }
}
