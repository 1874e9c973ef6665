/*
 * Turns a spin result into chest flow data when its frames include a chest frame, and otherwise
 * returns the shared empty processor data. Rewards come from the rewards frame, filtered to
 * AllRewardEvents. Share data is the first TessyPullWin brag entry across all actions, or null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Data;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Processors
{
    public class BlitzyTreasureProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            BlitzyTreasureFrameModel blitzyTreasureFrameModel = data.Frames.GetFirstOfTypeOrDefault<BlitzyTreasureFrameModel>();

            if (blitzyTreasureFrameModel != null)
            {
                // The empty-array default means Rewards is never null even without a rewards
                // frame, so the reveal node's Count check sees zero.
                IReadOnlyList<RewardModel> rewards = new RewardModel[0];

                RewardsV2FrameModel rewardFrame = data.Frames.GetFirstOfTypeOrDefault<RewardsV2FrameModel>(); 

                if (rewardFrame != null)
                {
                    rewards = rewardFrame.Rewards.Where(r => BlitzyTreasureUtils.AllRewardEvents.Contains(r.Event)).ToArray();
                }                
                
                FeedpostModel shareData = data.Actions.Actions.SelectMany(a => a.BragInfo).FirstOrDefault(bi => bi.Type == FeedpostEventType.TessyPullWin);
            
                return new BlitzyTreasureData(blitzyTreasureFrameModel.IsActive, rewards, shareData);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
