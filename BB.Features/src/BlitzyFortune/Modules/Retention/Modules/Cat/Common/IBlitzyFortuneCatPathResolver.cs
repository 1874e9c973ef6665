/*
 * Adds the cat view asset path to the bundle id inherited from IBlitzyFortuneBundleIdProvider.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Common
{
    internal interface IBlitzyFortuneCatPathResolver : IBlitzyFortuneBundleIdProvider
    {
        string GetCatViewPath();
    }
}
