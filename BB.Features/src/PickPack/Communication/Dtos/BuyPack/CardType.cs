/*
 * Card kinds in a bought pack, numbered 1 and 2; no member has the value zero.
 */
using System;

namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
    [Serializable]
    internal enum CardType
    {
        Sticker = 1,
        Rewards = 2
    }
}
