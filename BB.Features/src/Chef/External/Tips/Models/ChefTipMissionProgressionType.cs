/*
 * Mission progression tip variants; GetMissionProgressionTipPath takes one to pick a tip path.
 */
namespace BB.Features.Chef.External.Tips.Models;

public enum ChefTipMissionProgressionType
{
    BasketChase,
    WonderfulJob,
    OneMoreToGo
}
