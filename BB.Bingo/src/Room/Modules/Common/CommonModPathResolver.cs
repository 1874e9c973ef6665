/*
 * Maps bingo modifiers to asset paths for a skin's hide, fly, idle, pick and summary mod
 * animations. A modifier-to-suffix table is fixed at construction, and MapModifiersList can build
 * it. Each Try method passes its own format to one shared helper. That helper succeeds only for
 * modifiers in the table, and only while the module info provider reports IsActive.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.Room.Modules.Common
{
    public class CommonModPathResolver<T> : IModIdlePathResolver, 
        IModHideAnimPathResolver, IModPickPathResolver, IModFlyAnimPathResolver, IModSummaryPathResolver
        where T : IModuleInfoProvider, ISkinInfoProvider
    {
        private readonly T _moduleInfoProvider;
        private readonly IReadOnlyDictionary<BingoModifiers, string> _modifiers;
        
        private string _mainBundleId;
        
        public CommonModPathResolver(T moduleInfoProvider, IReadOnlyDictionary<BingoModifiers, string> modifiers)
        {
            _moduleInfoProvider = moduleInfoProvider;
            _modifiers = modifiers;
        }
        
        /// <summary>
        /// Built from SkinName on first use and then cached, so later changes to SkinName are not
        /// seen by any resolved path.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = string.Format("dynamic/features/bingo_modules/feature_mods/{0}", _moduleInfoProvider.SkinName));

        public bool TryResolveModHideAnimPath(BingoModifiers mod, out string path)
        {
            return TryResolveWithStringFormat("{0}/item{1}_hide.object", mod, out path);
        }

        public bool TryResolveModFlyAnimPath(BingoModifiers mod, out string path)
        {
            return TryResolveWithStringFormat("{0}/item{1}_fly.object", mod, out path);
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            return TryResolveWithStringFormat("{0}/item{1}_idle.object", mod, out path);
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            return TryResolveWithStringFormat("{0}/item{1}_pick.object", mod, out path);
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            return TryResolveWithStringFormat("{0}/item{1}_summary.object", mod, out path);
        }

        /// <summary>
        /// Numbers modifiers from 1 in argument order, so (A, B, C) gives A 1, B 2 and C 3. A
        /// repeated modifier makes Dictionary.Add throw an ArgumentException. No arguments give an
        /// empty table, and every resolve against it returns false.
        /// </summary>
        public static IReadOnlyDictionary<BingoModifiers, string> MapModifiersList(
            params BingoModifiers[] modifiers)
        {
            var dict = new Dictionary<BingoModifiers, string>();

            for (var i = 0; i < modifiers.Length; i++)
            {
                dict.Add(modifiers[i], (i + 1).ToString());
            }

            return dict;
        }

        private bool TryResolveWithStringFormat(string format, BingoModifiers mod, out string path)
        {
            if (_modifiers.ContainsKey(mod) && _moduleInfoProvider.IsActive)
            {
                // With a single modifier the suffix is dropped, so skin x gives
                // .../feature_mods/x/item_idle.object. The second of three modifiers gives
                // .../feature_mods/x/item_2_idle.object.
                path = string.Format(format, MainBundleId, _modifiers.Count == 1 ? string.Empty : $"_{_modifiers[mod]}");
                return true;
            }

            path = null;

            return false;
        }
    }
}
