/*
 * Turns a SpinResultModel into a PersonalProgressiveV2Data when the spin has a personal
 * progressive V2 frame, action, or both; otherwise it returns the shared empty instance. The frame
 * supplies overlay reel stops, the symbol id and coin value, the bonus symbol count and the
 * covered symbols. The action supplies level, rewards, reset values, achievements and quests, and
 * possibly a won jackpot. Fields whose source is missing keep the defaults declared at the top,
 * such as symbol id -1 and empty arrays.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Processors
{
    using BB.Utils;
    using System.Collections.Generic;
    using System.Linq;
    using BB.Features.Feed.Model;
    using BB.Slots.Common.Flow.Modules.Common.Data;
    using BB.Slots.Common.Flow.Modules.Common.Processors;
    using BB.Slots.Common.Networking.Models.Machine;
    using BB.Slots.Common.Networking.Models.SpinResult;
    using Core.Utils;
    using Data;

    public class PersonalProgressiveV2Processor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var frame = data.Frames.GetFirstOfTypeOrDefault<PersonalProgressiveV2FrameModel>();
            if (frame != null || data.Actions.HasPersonalProgressiveV2Action)
            {
                var overlayInfo = new List<OverlayInfo>();
                // -1 marks "no symbol" when only the action is present, so SetSymbolCoinValue in
                // the apply node then finds no match.
                var symbolId = -1;
                var coinValue = 0;
                var bonusSymbolsCount = 0;
                var level = 0;
                var goal = 0;
                var personalProgressiveLevelNew = 0;
                var achievements = Array<string>.Empty;
                var winningBonusInfo = new Dictionary<string, int>();
                var resetValues = new Dictionary<string, int[]>();
                var coveredSymbols = new CoveredSymbolModel[0];
                var quests = new PersonalProgressiveQuestModel[0];
                WinningJackpotInfo winningJackpotInfo = null;

                if (frame != null)
                {
                    if (frame.HasOverlayReels)
                    {
                        // Each overlay reel becomes one OverlayInfo, in frame order.
                        overlayInfo.AddRange(frame.OverlayReels.Select(reel => new OverlayInfo(reel.ReelId,
                            reel.CellGroupId,
                            reel.StopIndex,
                            reel.CellGroupShift)));
                    }

                    symbolId = frame.SymbolId;
                    coinValue = frame.CoinValue;
                    bonusSymbolsCount = frame.OverlayBonusSymbolsCount;
                    coveredSymbols = frame.CoveredSymbols;
                }

                if (data.Actions.HasPersonalProgressiveV2Action)
                {
                    var action = data.Actions.PersonalProgressiveV2Action.PersonalProgressiveV2;
                    achievements = action.Achievements;
                    personalProgressiveLevelNew = action.Level;
                    winningBonusInfo = action.Rewards;
                    quests = action.Quests;
                    resetValues = action.ResetValues;
                    // Picks the quest whose Label equals the level as text, falling back to the
                    // first quest. For example, level 3 looks for label "3". With no quests, level
                    // and goal stay 0.
                    if (quests.Length != 0)
                    {
                        var levelKey = action.Level.ToString();
                        var quest = quests.FirstOrDefault(q => q.Label.Equals(levelKey));
                        if (quest != null)
                        {
                            level = quest.Value;
                            goal = quest.Goal;
                        }
                        else
                        {
                            level = quests[0].Value;
                            goal = quests[0].Goal;
                        }
                    }

                    // A jackpot is only reported when the action lists one and a payline frame
                    // with scattered symbols exists. It uses the first jackpot index, the first
                    // ScatteredMatch brag post from any action, and the scattered coins won.
                    if (!action.WinningJackpots.IsNullOrEmpty())
                    {
                        var feedPosts = data.Actions.Actions.SelectMany(a => a.BragInfo);
                        var scatteredSymbolsFrame = data.Frames.GetFirstOfTypeOrDefault<PaylineFrameModel>();
                        if (scatteredSymbolsFrame != null && scatteredSymbolsFrame.HasScatteredSymbols)
                        {
                            winningJackpotInfo = new WinningJackpotInfo
                            {
                                Index = action.WinningJackpots[0],
                                SharingData = feedPosts.FirstOrDefault(bi => bi.Type == FeedpostEventType.ScatteredMatch),
                                Amount = scatteredSymbolsFrame.ScatteredSymbols.CoinsWon
                            };
                        }
                    }
                }

                return new PersonalProgressiveV2Data(personalProgressiveLevelNew, goal, level, symbolId,
                    coinValue, bonusSymbolsCount, winningBonusInfo,
                    overlayInfo.ToArray(), coveredSymbols, quests, resetValues,
                    winningJackpotInfo, achievements);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
