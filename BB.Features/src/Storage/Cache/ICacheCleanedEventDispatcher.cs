/*
 * Exposes a parameterless CacheCleaned event that subscribers attach handlers to.
 */
using System;

namespace BB.Features.Storage.Cache
{
    public interface ICacheCleanedEventDispatcher
    {
        event Action CacheCleaned;
    }
}
