/*
 * Converts the server's machine action DTOs into client models. The array overload maps each DTO
 * through the single-action overload and keeps the whole list. It then indexes the list: actions
 * with a positive pending event id are gathered in order, and for each feature (anticipation, big
 * win popups, big win wheel, personal progressives, progression rewards, progressive jackpots,
 * brag info, jackpots) an action carrying it is stored in a dedicated slot. The private helpers
 * turn a null sub-DTO into a null model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class ActionConverter
    {
        /// <summary>
        /// Returns a new model even for null or empty input; in that case Actions,
        /// PendingEventActions and every feature slot are left unassigned here, so callers must
        /// allow for their defaults.
        /// </summary>
        public static MachineActionsModel ToModel(this ActionDto[] dto)
        {
            var result = new MachineActionsModel();

            if (!dto.IsNullOrEmpty())
            {
                // Converted once up front so that Actions, PendingEventActions and the feature
                // slots all point at the same ActionModel instances.
                var actions = dto.Select(d => d.ToModel()).ToArray();
                result.Actions = actions;
                var pendingEvents = new List<ActionModel>();

                // Feature slots are overwritten, not guarded, so the last matching action wins: if
                // actions 0 and 2 both carry anticipation, AnticipationAction ends up as action 2.
                foreach (var action in actions)
                {
                    if (action.PendingEventId > 0)
                    {
                        pendingEvents.Add(action);
                    }

                    if (!action.Anticipation.IsNullOrEmpty())
                    {
                        result.AnticipationAction = action;
                    }

                    // A popup whose Type is None counts as no popup, because ConvertBigWinPopup
                    // returns a model for any non-null DTO without looking at its type.
                    if (action.BigWinPopup != null && action.BigWinPopup.Type != BigWinType.None)
                    {
                        result.BigWinPopupAction = action;
                    }
                    
                    if (action.BigWinWheelsPopup != null && action.BigWinWheelsPopup.Type != BigWinType.None)
                    {
                        result.BigWinWheelsPopupAction = action;
                    }

                    if (action.HasBigWinWheel)
                    {
                        result.BigWinWheelAction = action;
                    }

                    if (action.PersonalProgressive != null)
                    {
                        result.PersonalProgressiveAction = action;
                    }
                    
                    if (action.PersonalProgressiveV2 != null)
                    {
                        result.PersonalProgressiveV2Action = action;
                    }

                    if (!action.ProgressionRewards.IsNullOrEmpty())
                    {
                        result.ProgressionRewardsAction = action;
                    }

                    if (action.ProgressiveJackpots != null)
                    {
                        result.ProgressiveJackpotsAction = action;
                    }

                    if (!action.BragInfo.IsNullOrEmpty())
                    {
                        result.BragInfoAction = action;
                    }

                    if (action.JackpotsV2 != null)
                    {
                        result.JackpotsV2 = action;
                    }
                }

                // Keeps array order; becomes an empty array when no action has a PendingEventId
                // above zero.
                result.PendingEventActions = pendingEvents.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Missing brag info, XP rewards, progression rewards and anticipation become empty arrays,
        /// so the array overload's IsNullOrEmpty checks and later readers get empty rather than
        /// null. Any non-zero bigWinWheel counts as present, so 2 gives true. A missing superBonus
        /// gives false.
        /// </summary>
        public static ActionModel ToModel(this ActionDto dto)
        {
            return new ActionModel
            {
                ScatterState = dto.scatterState,
                HasBigWinWheel = dto.bigWinWheel != 0,
                BragInfo = dto.bragInfo != null
                    ? dto.bragInfo.Select(i => Feedpost.FromBragInfo(i)).ToArray()
                    : Array<FeedpostModel>.Empty,
                PendingEventId = dto.pendingEvent,
                XpRewards = dto.xpRewards != null ? dto.xpRewards.Select(r => r.ToModel()).ToArray() : Array<RewardModel>.Empty,
                ProgressionRewards = dto.progressionRewards != null ? dto.progressionRewards.Select(r => r.ToModel()).ToArray() : Array<RewardModel>.Empty,
                BigWinWheelsPopup = ConvertBigWinPopup(dto.popupBigWinWheel),
                BigWinPopup = ConvertBigWinPopup(dto.popupBigWin),
                HasSuperBonusPopup = dto.superBonus?.popup ?? false,
                PersonalProgressive = ConvertPersonalProgressAction(dto.personalProgressive),
                PersonalProgressiveV2 = ConvertPersonalProgressV2Action(dto.personalProgressiveV2),
                ProgressiveJackpots = ConvertProgressiveJackpots(dto.progressiveJackpots),
                JackpotsV2 = ConvertJackpotsV2(dto.jackpot),
                Anticipation = dto.anticipation != null ? dto.anticipation.Select(kvp => kvp.ToModel()).ToArray() : Array<ReelAnticipationModel>.Empty
            };
        }

        /// <summary>
        /// Null in, null out. The type is copied as-is, None included, and the caller decides
        /// whether the popup counts.
        /// </summary>
        static BigWinPopupModel ConvertBigWinPopup(PopupBigWinDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            return new BigWinPopupModel
            {
                CoinsWon = dto.coinsWon,
                Type = dto.type
            };
        }

        static PersonalProgressActionModel ConvertPersonalProgressAction(PersonalProgressiveActionDto dto)
        {
            if (dto == null)
            {
                return null;
            }
            return new PersonalProgressActionModel
            {
                CurrentValue = dto.currentValue,
                Goal = dto.goal,
            };
        }
        
        /// <summary>
        /// Achievements, Quests, ResetValues and Labels are never null in the result: missing or
        /// empty inputs get empty arrays or zero-capacity dictionaries, while non-empty
        /// dictionaries are assigned by reference. Level, Rewards and WinningJackpots are copied
        /// straight across and can be null.
        /// </summary>
        static PersonalProgressV2ActionModel ConvertPersonalProgressV2Action(PersonalProgressiveV2ActionDto dto)
        {
            if (dto == null)
            {
                return null;
            }
            
            return new PersonalProgressV2ActionModel
            {
                Level = dto.level,
                Rewards = dto.reward,
                WinningJackpots = dto.winingJackpots,
                Achievements = dto.achievement ?? Array<string>.Empty,
                Quests = !dto.quest.IsNullOrEmpty() 
                    ? dto.quest.Select(q => q.ToModel()).ToArray(dto.quest.Length) 
                    : Array<PersonalProgressiveQuestModel>.Empty,
                ResetValues = !dto.resetValues.IsNullOrEmpty() ? dto.resetValues : new Dictionary<string, int[]>(0),
                Labels = !dto.labels.IsNullOrEmpty() ? dto.labels : new Dictionary<int, string[]>(0)
            };
        }

        /// <summary>
        /// Null in, null out; otherwise the jackpot id and winning amount are copied unchanged.
        /// </summary>
        static ProgressiveJackpotWinModel ConvertProgressiveJackpots(ProgressiveJackpotDto dto)
        {
            if (dto == null)
            {
                return null;
            }
            
            return new ProgressiveJackpotWinModel
            {
                JackpotId = dto.jackpotId,
                JackpotWinningAmount = dto.jackpotWinningAmount
            };
        }
        
        /// <summary>
        /// Public extension, so a jackpot frame can also be converted outside an action. Only
        /// WinningJackpots gets an empty-dictionary default; Labels, Currency, Eligible and Values
        /// pass through unchanged.
        /// </summary>
        public static JackpotsV2Model ConvertJackpotsV2(this JackpotsV2FrameDto dto)
        {
            if (dto == null)
            {
                return null;
            }
            
            return new JackpotsV2Model
            {
                Labels = dto.labels,
                Currency = dto.currency,
                Eligible = dto.eligible,
                Values = dto.values,
                WinningJackpots = dto.winningJackpots ?? new Dictionary<int, long>(0)
            };
        }
    }
}
