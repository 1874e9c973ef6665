/*
 * Builds asset paths for the minions module from the skin name held by the info provider. Two
 * bundle roots, main and config, are composed on first use and then cached. Every resolve method
 * appends a fixed file name to one of those roots. The partial class parts also implement the mod
 * show-anim, dauber and sound resolver interfaces. Each returns true only for the modifiers it
 * handles and null otherwise. Because the roots are cached on first access, SkinName must be
 * available before any path is requested, and a later skin change is not picked up.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal partial class MinionsPathResolver : IMinionsPathResolver
    {
        private readonly IMinionsInfoProvider _minionsInfoProvider;

        private string _mainBundleId;
        private string _configBundleId;

        public MinionsPathResolver(IMinionsInfoProvider minionsInfoProvider)
        {
            _minionsInfoProvider = minionsInfoProvider;
        }

        /// <summary>
        /// Composed once and cached. For skin "abc" it gives
        /// dynamic/features/bingo_modules/feature_mods/abc.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId =
                                           $"dynamic/features/bingo_modules/feature_mods/{_minionsInfoProvider.SkinName}");

        /// <summary>
        /// Cached like the main root, but "_external/config" follows the skin name, e.g.
        /// .../feature_mods/abc_external/config. ResolveConfigPath adds "/config.json" to this
        /// root.
        /// </summary>
        private string ConfigBundleId => _configBundleId ?? (_configBundleId =
                                             $"dynamic/features/bingo_modules/feature_mods/{_minionsInfoProvider.SkinName}_external/config");

        /// <summary>
        /// Returns both roots as optional bundles. Calling this also fills both caches.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[] {MainBundleId, ConfigBundleId};
        }
    }

    internal partial class MinionsPathResolver : IModShowAnimPathResolver
    {
        /// <summary>
        /// Only FreeSpace has a show animation in the main bundle. Every other modifier gives false
        /// and a null path.
        /// </summary>
        public bool TryResolveModShowAnimPath(BingoModifiers mod, out string path)
        {
            if (mod == BingoModifiers.FreeSpace)
            {
                path = MainBundleId + "/mod_show_anim.object";
                return true;
            }

            path = null;
            return false;
        }
    }

    internal partial class MinionsPathResolver : IModDauberPathResolver
    {
        /// <summary>
        /// FreeSpace and WildDaub map to separate dauber objects. Any other modifier gives false
        /// and a null path.
        /// </summary>
        public bool TryResolveModDauberPath(BingoModifiers mod, out string path)
        {
            if (mod == BingoModifiers.FreeSpace)
            {
                path = MainBundleId + "/free_daub.object";
                return true;
            }

            if (mod == BingoModifiers.WildDaub)
            {
                path = MainBundleId + "/wild_daub.object";
                return true;
            }

            path = null;
            return false;
        }
    }

    internal partial class MinionsPathResolver : IMinionsPathResolver
    {
        public string ResolveConfigPath()
        {
            return ConfigBundleId + "/config.json";
        }

        public string ResolveCardViewPath()
        {
            return MainBundleId + "/card.object";
        }

        public string ResolveOverCardViewPath()
        {
            return MainBundleId + "/feature_over_num.object";
        }

        public string ResolveCreatureRoundRewardsViewPath()
        {
            return MainBundleId + "/summary_creature_rewards.object";
        }

        public string ResolveCreatureViewPath()
        {
            return MainBundleId + "/minion.object";
        }

        public string ResolveDaubEffectViewPath()
        {
            return MainBundleId + "/idle_vfx.object";
        }

        public string ResolveCustomDauberViewPath()
        {
            return MainBundleId + "/dauber.object";
        }

        public string ResolveNotificationViewPath()
        {
            return MainBundleId + "/notification.object";
        }

        public string ResolvePreviewCardNotificationViewPath()
        {
            return MainBundleId + "/minicard_indication.object";
        }

        public string ResolvePreviewCardViewPath()
        {
            return MainBundleId + "/small_card.object";
        }
    }

    internal partial class MinionsPathResolver : IModSoundPathResolver
    {
        /// <summary>
        /// Only the Minions modifier gets a sound scene list, a one-element array holding
        /// sounds.object. Other modifiers give false and null.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.Minions)
            {
                paths = new[]
                {
                    MainBundleId + "/sounds.object"
                };

                return true;
            }

            paths = null;
            return false;
        }
    }
}
