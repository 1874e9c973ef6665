/*
 * Converts Zalno Ria Cove scatter frames into pick game models, merging rewards so that one pick
 * carries all of its rewards. Convert first regroups uncovered items by field id, joining the
 * reward arrays of entries that share an id, and then lets the base converter run. GetPicks turns
 * each group of stage fields into one pick, and ConvertRewards adds a collection reward next to
 * the rewards the base converts.
 */
using System.Linq;
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Models.Converters
{
    internal class ZalnoRiaCoveModelInternalConverter : ScatterToPickGameInternalConverter
    {
        public ZalnoRiaCoveModelInternalConverter(ScatterGameFrameModel rawModel, bool isRestored) : base(rawModel, isRestored)
        {
        }

        protected override PickItemModel[] GetPicks(ScatterStageModel stage)
        {
            // Each element of stage.Fields is an array of fields, and each array becomes a single
            // pick item.
            return stage.Fields.Select(f=>ConvertPick(f)).ToArray();
        }

        protected override IEnumerable<PickRewardModel> ConvertRewards(ScatterFieldModel field)
        {
            var rewards = base.ConvertRewards(field).ToList();
            // Only the first collection reward of a field is added, wrapped in a PickRewardModel
            // that keeps the raw reward.
            var collectionReward = field.Rewards.FirstOrDefault(r => r.Type == RewardType.Collection);
            if (collectionReward != null)
            {
                rewards.Add(new PickRewardModel { Type = PickGameRewardType.Collection, RawModel = collectionReward });
            }
            return rewards;
        }

        protected PickItemModel ConvertPick(ScatterFieldModel[] fields)
        {
            // Id, round, uncovered flag and action all come from the first field of the group.
            // First throws if the array is empty.
            var firstField = fields.First();
            return new PickItemModel
            {
                PickId = firstField.FieldId,
                RoundIndex = CurrentRoundIndex,
                IsUncovered = firstField.IsUncovered,
                Action = ActionConverter.Convert(firstField.Action),
                Rewards = fields.SelectMany(f => ConvertRewards(f)).Where(r => r != null).ToDictionary(r => r.Type, r => r),
                ExtraValues = new Dictionary<string, object>(0)
            };
        }

        public override PickGameModel Convert()
        {
            // Rewrites the raw model in place before base.Convert reads it. For example, two
            // uncovered entries for field 4 with one reward each become one entry for field 4
            // holding both rewards, with action and flag taken from the first entry.
            RawModel.ScatterState.UncoveredItems = RawModel.ScatterState.UncoveredItems.GroupBy(i => i.FieldId).Select(g =>
            {
                var first = g.First();
                return new ScatterFieldModel
                {
                    Action = first.Action,
                    FieldId = first.FieldId,
                    IsUncovered = first.IsUncovered,
                    Rewards = g.SelectMany(m => m.Rewards).ToArray()
                };
            }).ToArray();
            return base.Convert();
        }
    }
}
