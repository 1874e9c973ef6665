/*
 * Server reply to a drawing sync, carrying game data, the drawing, the painters map and the
 * mission. As a reward enumerator it yields the mission's won rewards only when the response
 * reports success, and an empty array otherwise.
 */
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common.Dto;
using Core.Utils;
using System.Collections.Generic;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringSyncDrawingResponseDto : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        public ColoringGameDataDto gameData;

        public ColoringDrawingDto drawing;

        public ColoringPaintersMapDto paintersMap;

        public ColoringMissionDto mission;

        public IEnumerable<RewardDto> Enumerate()
        {
            if (!this.IsSuccess())
            {
                return Array<RewardDto>.Empty;
            }
            return mission.wonRewards;
        }
    }
}
