/*
 * Maps the lights-on modifiers to asset paths inside one bundle named after the info provider's
 * skin. Normal lights use index 0 and super lights index 1 for idle, pick and sound assets, while
 * both share one summary asset. Any other modifier gives false and a null path, so other resolvers
 * can handle it.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.LightsOn.Common
{
    internal class LightsOnPathResolver : ILightsOnPathResolver, IModIdlePathResolver, IModPickPathResolver, IModSummaryPathResolver, IModSoundPathResolver
    {
        private readonly ILightsOnInfoProvider _infoProvider;

        private string _bundleId;
        
        public LightsOnPathResolver(ILightsOnInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// Built on first use and then cached, so the skin must be collected before any path is
        /// asked for. A later skin change is not picked up.
        /// </summary>
        private string BundleId => _bundleId ?? (_bundleId = $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}");

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            switch (mod)
            {
                case BingoModifiers.LightsOnNormal:
                    // With skin "x", this gives
                    // "dynamic/features/bingo_modules/feature_mods/x/item_idle_0.object".
                    path = $"{BundleId}/item_idle_{0}.object";
                    return true;
                
                case BingoModifiers.LightsOnSuper:
                    path = $"{BundleId}/item_idle_{1}.object";
                    return true;
            }

            path = null;
            return false;
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            switch (mod)
            {
                case BingoModifiers.LightsOnNormal:
                    path = $"{BundleId}/item_pick_{0}.object";
                    return true;
                
                case BingoModifiers.LightsOnSuper:
                    path = $"{BundleId}/item_pick_{1}.object";
                    return true;
            }

            path = null;
            return false;
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            if (mod == BingoModifiers.LightsOnNormal ||
                mod == BingoModifiers.LightsOnSuper)
            {
                // One summary asset serves both light kinds.
                path = $"{BundleId}/item_summary.object";
                return true;
            }

            path = null;
            return false;
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] path)
        {
            switch (mod)
            {
                case BingoModifiers.LightsOnNormal:
                    // Each modifier has a single sound scene, so the priority list holds one
                    // entry.
                    path = new[] {$"{BundleId}/sounds_{0}.object"};
                    return true;
                case BingoModifiers.LightsOnSuper:
                    path = new[] {$"{BundleId}/sounds_{1}.object"};
                    return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// The skin bundle is listed as optional for the loader, with the same cached id as every
        /// path above.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[] {BundleId};
        }
    }
}
