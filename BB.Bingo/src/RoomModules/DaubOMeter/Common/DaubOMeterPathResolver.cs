/*
 * Maps the daub-o-meter modifiers to asset paths inside one bundle folder named after the skin
 * from the info provider. Each TryResolve method hands back a path and true for DaubOMeter or
 * DaubOMeterSuper, and null and false for any other modifier; the summary method accepts only
 * DaubOMeter. The folder string is built on first use and cached, so the skin name is read only
 * once. That same folder is also reported as the single optional bundle id.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    internal class DaubOMeterPathResolver : IDaubOMeterPathResolver, IOptionalAssetsBundleIdsProvider
    {
        private readonly IDaubOMeterInfoProvider _daubOMeterInfoProvider;
        private string _mainBundleId;
        
        public DaubOMeterPathResolver(IDaubOMeterInfoProvider daubOMeterModuleInfoProvider)
        {
            _daubOMeterInfoProvider = daubOMeterModuleInfoProvider;
        }

        /// <summary>
        /// Built on first access and then reused, so a SkinName change after that point is not
        /// picked up. For example, skin "classic" gives
        /// "dynamic/features/bingo_modules/daub_o_meters/classic" for every path below.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/daub_o_meters/{_daubOMeterInfoProvider.SkinName}");

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.DaubOMeter)
            {
                path = MainBundleId + "/item_idle.object";
            }
            else if (mod == BingoModifiers.DaubOMeterSuper)
            {
                path = MainBundleId + "/item_idle_super.object";
            }
            
            // For an unmatched modifier the path stays null, so the result is false and callers
            // must not use the path.
            return !string.IsNullOrEmpty(path);
        }

        public bool TryResolveModHideAnimPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.DaubOMeter)
            {
                path = MainBundleId + "/item_hide.object";
            }
            else if (mod == BingoModifiers.DaubOMeterSuper)
            {
                path = MainBundleId + "/item_hide_super.object";
            }

            return !string.IsNullOrEmpty(path);
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.DaubOMeter)
            {
                path = MainBundleId + "/item_pick.object";
            }
            else if (mod == BingoModifiers.DaubOMeterSuper)
            {
                path = MainBundleId + "/item_pick_super.object";
            }

            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// There is no super variant here, so DaubOMeterSuper returns false with a null path.
        /// </summary>
        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.DaubOMeter)
            {
                path = MainBundleId + "/item_summary.object";
            }

            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// On success the result is a one-element array, with DaubOMeterSuper choosing
        /// sounds_super.object; any other modifier gets a null array and false.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod.In(BingoModifiers.DaubOMeter, BingoModifiers.DaubOMeterSuper))
            {
                var soundsFile = (mod == BingoModifiers.DaubOMeter ? "/sounds.object" : "/sounds_super.object");
                paths = new[] { MainBundleId + soundsFile };
                return true;
            }
            
            paths = null;
            return false;
        }

        public string GetProgressViewPath()
        {
            return MainBundleId + "/daub_o_meter#@.object";
        }

        public string GetSummaryProgressViewPath()
        {
            return MainBundleId + "/daub_o_meter_summary.object";
        }

        public string GetRewardShellViewPath()
        {
            return MainBundleId + "/reward.object";
        }

        public string GetRewardAnimationViewPath()
        {
            return MainBundleId + "/reward_anim.object";
        }

        /// <summary>
        /// The folder is computed only when the sequence is enumerated, not when this method is
        /// called.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            yield return MainBundleId;
        }
    }
}
