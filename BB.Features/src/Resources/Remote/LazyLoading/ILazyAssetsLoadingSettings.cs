/*
 * A retry count and a retry interval for lazy asset loading.
 */
using Core.Settings;
using System;

namespace BB.Features.Resources.Remote.LazyLoading
{
    public interface ILazyAssetsLoadingSettings
    {
        int RetryCount { get; }
        TimeSpan RetryInterval { get; }
    }
}
