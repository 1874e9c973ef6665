/*
 * Try-pattern access to an update time; false means no time is available.
 */
using System;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefUpdateTimeProvider
{
    bool TryGet(out DateTime updateTime);
}
