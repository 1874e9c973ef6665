/*
 * Pack promo kinds; the values skip 2, so NewPrice is 3.
 */
using System;

namespace BB.Features.PickPack.Communication.Dtos.GetData.Pack
{
    [Serializable]
    internal enum PackPromoType
    {
        Benefit = 0,
        ExtraReward = 1,
        NewPrice = 3,
    }
}
