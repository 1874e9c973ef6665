/*
 * Flags naming which parts a refund popup covers: credits, free round and collections each take
 * one bit, and every combination has its own name.
 */
using System;

namespace BB.Features.CityDisconnect.Popups
{
    [Flags] 
    public enum RoundRefundPopupMode
    {
        Undefined = 0,
        Credits = 1,
        FreeRound = 1 << 1,
        Collections = 1 << 2,
        /// <summary>
        /// Combined values are bitwise ORs: Credits (1) | FreeRound (2) = 3, and all three bits
        /// together give 7.
        /// </summary>
        CreditsAndFreeround = Credits | FreeRound,
        CreditsAndCollections = Credits | Collections,
        FreeroundAndCollections = FreeRound | Collections,
        CreditsAndFreeroundAndCollections = Credits | FreeRound | Collections,
    }
}
