/*
 * Mutable state of one PvP round. It holds the round id, copied from the duel start DTO by
 * UpdateRoundData, the matching model, and an estimated matching time that starts at 10 seconds.
 */
using System;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Duel.Communication.Dtos;

#nullable enable

namespace BB.Features.Pvp.Core.Models
{
    internal class PvpRoundModel
    {
        public string Id { get; private set; } = null!;
        public PvpMatchingModel Matching { get; set; } = null!;
        public TimeSpan EstimatedMatchingTime { get; set; } = TimeSpan.FromSeconds(10);

        public void UpdateRoundData(PvpDuelStartDto dto)
        {
            Id = dto.roundId;
        }
    }
}
