/*
 * Resolves asset paths for the MatchTwoDaubs modifier inside one bundle folder named after the
 * info provider's skin. The idle, pick, summary and sound lookups answer only for the First and
 * Second modifiers, and only while the provider reports IsActive. First maps to file index 0 and
 * Second to index 1, while both share one summary object. GetOptionalBundleIds offers the same
 * bundle id only while active, so the bundle is listed for loading just when the mod is in use.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.MatchTwoDaubs.Common
{
    internal class MatchTwoDaubsPathResolver: IMatchTwoDaubsPathResolver, IModIdlePathResolver, IModPickPathResolver, IModSummaryPathResolver, IModSoundPathResolver
    {
        private readonly IMatchTwoDaubsInfoProvider          _matchTwoDaubsInfoProvider;
        /// <summary>
        /// Cache for the bundle id, filled on the first read of MatchTwoDaubsBundleId.
        /// </summary>
        private          string                              _matchTwoDaubsBundleId;

        public MatchTwoDaubsPathResolver(IMatchTwoDaubsInfoProvider matchTwoDaubsInfoProvider)
        {
            _matchTwoDaubsInfoProvider = matchTwoDaubsInfoProvider;
        }

        private string MatchTwoDaubsBundleId
        {
            get
            {
                // The built id always carries the non-empty prefix, so it is computed once per
                // resolver. It keeps the skin name from that first read even if SkinName changes
                // later. For SkinName "x" it becomes
                // "dynamic/features/bingo_modules/feature_mods/x".
                if (string.IsNullOrEmpty(_matchTwoDaubsBundleId))
                {
                    _matchTwoDaubsBundleId = $"dynamic/features/bingo_modules/feature_mods/{_matchTwoDaubsInfoProvider.SkinName}";
                }
                return _matchTwoDaubsBundleId;
            }
        }

        #region idle path

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            if (mod == BingoModifiers.MatchTwoDaubsFirst && _matchTwoDaubsInfoProvider.IsActive)
            {
                // With the skin "x" this yields
                // "dynamic/features/bingo_modules/feature_mods/x/item_idle_0.object".
                path = $"{MatchTwoDaubsBundleId}/item_idle_{0}.object";
                return true;
            }

            if (mod == BingoModifiers.MatchTwoDaubsSecond && _matchTwoDaubsInfoProvider.IsActive)
            {
                path = $"{MatchTwoDaubsBundleId}/item_idle_{1}.object";
                return true;
            }

            // On any other modifier, or when inactive, path is null and false tells the caller to
            // try another resolver.
            path = default;
            return false;
        }

        #endregion

        #region pick path

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            if (mod == BingoModifiers.MatchTwoDaubsFirst && _matchTwoDaubsInfoProvider.IsActive)
            {
                path = $"{MatchTwoDaubsBundleId}/item_pick_{0}.object";
                return true;
            }

            if (mod == BingoModifiers.MatchTwoDaubsSecond && _matchTwoDaubsInfoProvider.IsActive)
            {
                path = $"{MatchTwoDaubsBundleId}/item_pick_{1}.object";
                return true;
            }

            path = default;
            return false;
        }

        #endregion

        #region summary path

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            // Both modifiers share one summary object, unlike the idle, pick and sound paths,
            // which are split by index.
            if ((mod == BingoModifiers.MatchTwoDaubsFirst || mod == BingoModifiers.MatchTwoDaubsSecond) &&
                _matchTwoDaubsInfoProvider.IsActive)
            {
                path = $"{MatchTwoDaubsBundleId}/item_summary.object";
                return true;
            }

            path = default;
            return false;
        }

        #endregion

        #region sound path

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] path)
        {
            if (mod == BingoModifiers.MatchTwoDaubsFirst && _matchTwoDaubsInfoProvider.IsActive)
            {
                // A single-element array: this mod supplies one sound scene per modifier.
                path = new string[] {$"{MatchTwoDaubsBundleId}/sounds_{0}.object"};
                return true;
            }

            if (mod == BingoModifiers.MatchTwoDaubsSecond && _matchTwoDaubsInfoProvider.IsActive)
            {
                path = new string[] {$"{MatchTwoDaubsBundleId}/sounds_{1}.object"};
                return true;
            }

            path = default;
            return false;
        }

        #endregion

        /// <summary>
        /// Unlike the Try methods, this checks neither the modifier nor IsActive and always returns
        /// the announcer path.
        /// </summary>
        public string ResolveAnnouncerViewPath()
        {
            return $"{MatchTwoDaubsBundleId}/item_announcer.object";
        }

        public IEnumerable<string> GetOptionalBundleIds()
        {
            // Evaluated lazily on enumeration, so IsActive is read when the loader consumes the
            // sequence.
            if (_matchTwoDaubsInfoProvider.IsActive)
            {
                yield return MatchTwoDaubsBundleId;
            }
        }
    }
}
