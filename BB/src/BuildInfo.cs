/*
 * Holds fixed build metadata and formats it for display: with no build number set, Info returns
 * the developer-build text, otherwise a multi-line summary using the shortened commit id.
 */
using System;

namespace BB
{
    public static class BuildInfo
    {
        private const string Default = "Developer build";
        
        public static readonly string BuildNumber = null;
        public static readonly string Branch = null;
        public static readonly string CommitId = null;
        public static readonly string Configuration = null;
        public static readonly string BuildAgent = null;
        public static readonly string Resolution = "768";
        public static readonly string BuildTime = "2021/05/14 10:17:19 +00:00";
        
        public static string Info => BuildNumber != null ? GetInfo() : Default;

        public static string ShortCommitId
        {
            get
            {
                // A null commit id gives an empty result instead of failing, and ids shorter than
                // eight characters are returned whole.
                var str = CommitId ?? string.Empty;
                return str.Substring(0, Math.Min(8, str.Length));
            }
        }

        /// <summary>
        /// Only Branch gets a fallback; other null fields print as blank text.
        /// </summary>
        private static string GetInfo() =>
            $"Build Number: {BuildNumber}\nBranch: {Branch ?? "N/A"}\nCommit Id: {ShortCommitId}\nConfiguration: {Configuration}\nResolution: {Resolution}\nBuildAgent: {BuildAgent}\nBuild time: {BuildTime}";
    }
}
