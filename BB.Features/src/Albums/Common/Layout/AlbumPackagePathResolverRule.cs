/*
 * Converts album package paths between two forms, in either direction: an origin path ending in
 * "/main/common" or "/complete/common", and the same path without the trailing "/common". Each
 * regex array runs parallel to the format array of the other form. The index of the first matching
 * pattern picks the format, which is filled with the captured album name, so the four arrays must
 * keep the same order.
 */
using System.Text.RegularExpressions;
using BB.Features.Resources.Loader;

namespace BB.Features.Albums.Common.Layout
{
    internal class AlbumPackagePathResolverRule : IPackagePathResolverRule
    {
        private const string AlbumGroupName = "album";

        /// <summary>
        /// Anchored at both ends, so only whole paths match; the album segment accepts letters,
        /// digits and underscores only.
        /// </summary>
        private static readonly Regex[] OriginRegexes =
        {
            new Regex(@"^dynamic/features/albums/(?<album>\w+)/main/common$", RegexOptions.Compiled),
            new Regex(@"^dynamic/features/albums/(?<album>\w+)/complete/common$", RegexOptions.Compiled),
        };

        private static readonly string[] RelativeFormats =
        {
            "dynamic/features/albums/{0}/main",
            "dynamic/features/albums/{0}/complete"
        };

        private static readonly Regex[] RelativeRegexes =
        {
            new Regex(@"^dynamic/features/albums/(?<album>\w+)/main$", RegexOptions.Compiled),
            new Regex(@"^dynamic/features/albums/(?<album>\w+)/complete$", RegexOptions.Compiled),
        };

        private static readonly string[] OriginFormats =
        {
            "dynamic/features/albums/{0}/main/common",
            "dynamic/features/albums/{0}/complete/common"
        };

        #region Implementation of IPackagePathResolverRule

        /// <summary>
        /// E.g. "dynamic/features/albums/abc/main/common" matches index 0 and becomes
        /// "dynamic/features/albums/abc/main"; a path matching no pattern yields null and false.
        /// </summary>
        public bool TryGetRelativePath(string origin, out string relative)
        {
            for (var i = 0; i < OriginRegexes.Length; i++)
            {
                var match = OriginRegexes[i].Match(origin);

                if (!match.Success)
                    continue;

                // The Group is formatted through its ToString, which gives the captured text.
                relative = string.Format(RelativeFormats[i], match.Groups[AlbumGroupName]);
                return true;
            }

            relative = null;
            return false;
        }

        /// <summary>
        /// Reverse of TryGetRelativePath: "dynamic/features/albums/abc/complete" matches index 1
        /// and becomes "dynamic/features/albums/abc/complete/common".
        /// </summary>
        public bool TryGetOriginPath(string relative, out string origin)
        {
            for (var i = 0; i < RelativeRegexes.Length; i++)
            {
                var match = RelativeRegexes[i].Match(relative);

                if (!match.Success)
                    continue;

                origin = string.Format(OriginFormats[i], match.Groups[AlbumGroupName]);
                return true;
            }

            origin = null;
            return false;
        }

        #endregion
    }
}
