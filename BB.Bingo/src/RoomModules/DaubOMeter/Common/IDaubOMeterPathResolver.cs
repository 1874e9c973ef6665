/*
 * Resolves daub-o-meter asset paths. It combines the shared mod resolvers for hide, idle, pick,
 * summary and sound with the optional bundle ids, and adds four view paths of its own.
 */
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    interface IDaubOMeterPathResolver : IModHideAnimPathResolver,
                                        IModIdlePathResolver,
                                        IModPickPathResolver,
                                        IModSummaryPathResolver,
                                        IModSoundPathResolver,
                                        IOptionalAssetsBundleIdsProvider
    {
        string GetProgressViewPath();
        string GetSummaryProgressViewPath();
        string GetRewardShellViewPath();
        string GetRewardAnimationViewPath();
    }
}
