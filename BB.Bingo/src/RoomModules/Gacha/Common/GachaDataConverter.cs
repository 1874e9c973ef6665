/*
 * Extension methods that turn a server GachaDto into the three gacha models, one for the skin
 * info, one for the minigame and one for the progress bar. GachaInfoProvider calls each of them
 * only after it has checked the matching part of the DTO.
 */
using System.IO;
using System.Linq;
using BB.Bingo.RoomModules.Gacha.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.Gacha.Common
{
    public static class GachaDataConverter
    {
        public static GachaInfoModel ToInfoModel(this GachaDto dto)
        {
            // Each asset field is cut down to its bare file name. For example, "fx/skin_a.png"
            // becomes "skin_a". FeatureName later builds the bundle path, so any directory part is
            // dropped here.
            return new GachaInfoModel(Path.GetFileNameWithoutExtension(dto.gfx), Path.GetFileNameWithoutExtension(dto.dauber), Path.GetFileNameWithoutExtension(dto.progress_bar_gfx), dto.isHiddenMode);
        }

        public static GachaMinigameModel ToMinigameModel(this GachaDto dto)
        {
            // Each spin's reward array is converted on its own, which keeps the per-spin grouping
            // as a jagged list. The prize list and the current and old big-reward lists are mapped
            // element by element.
            return new GachaMinigameModel(dto.timeLimit, dto.promoSeconds, dto.maxSpinsCount, dto.spinsRewards.Select(rewards => rewards.Select(s => s.ToModel()).ToArray(rewards.Length)).ToArray(dto.spinsRewards.Length),
                dto.prizes.Select(reward => reward.ToModel()).ToArray(dto.prizes.Length),
                dto.bigRewards.current.Select(reward => reward.ToModel()).ToArray(dto.bigRewards.current.Length),
                dto.bigRewards.old.Select(reward => reward.ToModel()).ToArray(dto.bigRewards.old.Length));
        }

        public static GachaProgressBarModel ToProgressbarModel(this GachaDto dto)
        {
            var progressBarValue = dto.progressBarValue;
            var progressBarSize = dto.progressBarSize;
            var currentBigRewards = dto.currentBigRewards.Select(reward => reward.ToModel()).ToArray(dto.currentBigRewards.Length);
            // Only the first old big reward is kept. It is null when the list is empty.
            RewardModel oldBigReward = dto.oldBigRewards.FirstOrDefault()?.ToModel();

            return new GachaProgressBarModel(progressBarValue, progressBarSize, currentBigRewards, oldBigReward, dto.showProgressBar);
        }
    }
}
