/*
 * Supplies a current DateTime through one read-only property, behind which any clock can sit.
 */
using System;

namespace BB.Features.Utils.TimeServices
{
    public interface ITimeProvider
    {
        DateTime Now { get; }
    }
}
