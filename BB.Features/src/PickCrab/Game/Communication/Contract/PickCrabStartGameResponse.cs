/*
 * Server reply to starting a pick game: the new game state plus a rewards array, which enumerates
 * as empty when the server omits it.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.PickCrab.Common.Communication.Dto;
using BB.Features.SaveUpGame.Common.Dto;
using Core.Utils;

namespace BB.Features.PickCrab.Game.Communication.Contract
{
    internal class PickCrabStartGameResponse : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        public PickCrabGameDto pickGame;
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate() => rewards ?? Array<RewardDto>.Empty;
    }
}
