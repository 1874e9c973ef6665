/*
 * Ways a pack can be bought, with explicit values 0 to 2.
 */
using System;

namespace BB.Features.PickPack.Communication.Dtos.GetData.Pack
{
    [Serializable]
    internal enum PackPurchaseType
    {
        Points = 0,
        Duplicates = 1,
        Premium = 2
    }
}
