/*
 * CommonDate adds nothing to CommonDateAndTime, so it reads, stores and prints exactly as its base
 * does.
 */
using lornerex.NorvaBex.Core.Data;

namespace lornerex.NorvaBex.Core.Dates
{
    class CommonDate : CommonDateAndTime
    {
    }
}
