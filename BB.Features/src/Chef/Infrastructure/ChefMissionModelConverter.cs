/*
 * Builds a chef mission model from its DTO and the server time passed in by the caller.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using System.Diagnostics.CodeAnalysis;


namespace BB.Features.Chef.Infrastructure
{
    internal static class ChefMissionModelConverter
    {
        public static ChefMissionModel Convert(ChefMissionDto mission, DateTime serverTimeNow)
        {
            // A null tooltips object is replaced on the DTO itself, so the caller's object keeps
            // the default after the call.
            mission.tooltips = mission.tooltips ?? new ChefMissionTooltipsDto(); // Return default if null

            var tooltipsModel = new ChefMissionTooltipsModel(mission.tooltips.shouldShowMissionBasketChaseTooltip);
            return new ChefMissionModel(mission.currentBingoCount, mission.totalBingoCount,
                mission.nextMissionStartTime, mission.missionNumber, mission.coolOffBenefitActive, tooltipsModel, serverTimeNow);
        }
    }
}
