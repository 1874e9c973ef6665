/*
 * Extends ICheckpointAssetsPathProvider with two asset paths, main and effect, for the birthday
 * store animation.
 */
using BB.Features.Resources.Dynamic;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday
{
    internal interface IBlitzyBirthdayPathResolver : ICheckpointAssetsPathProvider
    {
        string GetBlitzyBirthdayStoreAnimationMainPath();
        string GetBlitzyBirthdayStoreAnimationEffectPath();
    }
}
