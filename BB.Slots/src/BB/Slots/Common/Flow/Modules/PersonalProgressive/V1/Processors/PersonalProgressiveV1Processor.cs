/*
 * Turns a spin result into PersonalProgressiveV1Data when the spin has a personal progressive
 * frame, a personal progressive action, or both. Otherwise it returns the shared empty instance.
 * The frame supplies the symbol id, coin value, overlay count, overlay reel swaps and apparatus
 * id. The action supplies the current value and the goal. Fields whose source is missing keep
 * their defaults.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Processors
{
    public class PersonalProgressiveV1Processor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            PersonalProgressiveFrameModel personalProgressiveFrame = data.Frames.GetFirstOfTypeOrDefault<PersonalProgressiveFrameModel>();
            
            // Either source on its own is enough to produce data, so each later block checks its
            // own source again.
            if (personalProgressiveFrame != null || data.Actions.HasPersonalProgressiveAction)
            {
                // The -1 defaults for apparatus and symbol stay only when no source set them. For
                // example, an action-only spin with no frames at all keeps apparatusId -1.
                Int32 apparatusId = -1;
                Int32 currentValue = 0;
                Int32 goal = 0;
                
                List<OverlayInfo> overlayInfos = new List<OverlayInfo>();
                
                Int32 symbolId = -1;
                Int32 coinValue = 0;
                Int32 overlayCount = 0;

                if (personalProgressiveFrame != null)
                {
                    if (personalProgressiveFrame.HasOverlayReels)
                    {
                        // Each reel swap becomes one OverlayInfo in frame order. Without overlay
                        // reels the array stays empty.
                        foreach (ReelSwapModel reelSwapModel in personalProgressiveFrame.OverlayReels)
                        {
                            overlayInfos.Add(new OverlayInfo(reelSwapModel.ReelId, reelSwapModel.CellGroupId, reelSwapModel.StopIndex, reelSwapModel.CellGroupShift));
                        }
                    }

                    symbolId = personalProgressiveFrame.SymbolId;
                    coinValue = personalProgressiveFrame.CoinValue;
                    overlayCount = personalProgressiveFrame.OverlayBonusSymbolsCount;
                    
                    apparatusId = personalProgressiveFrame.ApparatusId;
                }
                    
                if (data.Actions.HasPersonalProgressiveAction)
                {
                    currentValue = data.Actions.PersonalProgressiveAction.PersonalProgressive.CurrentValue;
                    goal = data.Actions.PersonalProgressiveAction.PersonalProgressive.Goal;

                    // When the action is present, the id comes from the progressive frame if there
                    // is one, else from the first frame of any type. For example, an action-only
                    // spin whose first frame has ApparatusId 3 yields 3.
                    FrameModel frame = personalProgressiveFrame ?? data.Frames.FirstOrDefault();

                    if (frame != null)
                    {
                        apparatusId = frame.ApparatusId;
                    }
                }
                
                return new PersonalProgressiveV1Data(goal, currentValue, symbolId, coinValue, overlayCount, overlayInfos.ToArray(), apparatusId);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
