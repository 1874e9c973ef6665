/*
 * Raises PrsTierChanged, an event that carries no data.
 */
using System;

namespace BB.Features.Piggy.Common.Data
{
    internal interface IPiggyPrsStatusService
    {
        event Action PrsTierChanged;
    }
}
