/*
 * Takes hourly chest data together with a DateTime timestamp supplied by the caller.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;
using System;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefHourlyChestDataFacade
{
    void SetHourlyChestData(ChefTiersHourlyChestDto hourlyChest, DateTime timestamp);
}
