/*
 * Reply to submitting a drawing. It carries updated game data, the drawing, auto-painted areas and
 * a painters map. It also carries rewards, reward views, brag info and features for drawing,
 * spread and studio completion, with completion flags, a bonus drawing and the mission. As an
 * IDataEnumerator it exposes the rewards actually won.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Feed.Dto;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common.Dto;
using Core.Utils;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringSubmitDrawingResponseDto : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        public ColoringGameDataDto gameData;
        public ColoringDrawingDto drawing;
        public ColoringDrawingAreaDto[] autoPaintedAreas;
        public ColoringPaintersMapDto paintersMap;
        public RewardDto[] drawingCompleteRewards;
        public RewardDto[] drawingCompleteRewardViews;
        public BragInfoDto drawingCompleteBragInfo;
        public FeatureDto[] spreadCompleteFeatures;
        public RewardDto[] studioCompleteRewards;
        public RewardDto[] studioCompleteRewardViews;
        public BragInfoDto studioCompleteBragInfo;
        public bool showReCompleteTutorial;
        public bool isDrawingCompleted;
        public bool isSpreadCompleted;
        public bool isStudioCompleted;
        public ColoringDrawingDto bonusDrawing;
        public ColoringMissionDto mission;

        /// <summary>
        /// Yields nothing for a failed response. Otherwise it yields drawing-complete rewards
        /// followed by studio-complete rewards, leaving both view arrays out. On success both
        /// arrays must be non-null, because Concat throws on a null source.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate()
        {
            if (!this.IsSuccess())
            {
                return Array<RewardDto>.Empty;
            }
            return drawingCompleteRewards.Concat(studioCompleteRewards);
        }
    }
}
