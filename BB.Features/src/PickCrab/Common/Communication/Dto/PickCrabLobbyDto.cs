/*
 * Lobby payload: castles, a progress-pass map that may be null, and the round and level reward
 * views.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Dtos;

namespace BB.Features.PickCrab.Common.Communication.Dto
{
    internal class PickCrabLobbyDto
    {
        public PickCrabCastleDto[] castles;
        public ProgressPassDto map;
        public RewardDto[] roundRewardViews;
        public RewardDto[] levelRewardViews;
    }
}
