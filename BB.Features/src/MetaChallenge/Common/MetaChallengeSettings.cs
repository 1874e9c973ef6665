/*
 * Reads the asset base URL and the video path from dynamic config once, at construction. It joins
 * them into a format string in which the challenge id placeholder becomes {0}, so config changes
 * after construction are not picked up.
 */
namespace BB.Features.MetaChallenge.Common
{
    using global::DynamicConfig;
    
    internal class MetaChallengeSettings : IMetaChallengeSettings
    {
        private const string MetachallengeIdModifier = "{id}";
        
        public MetaChallengeSettings(IDynamicConfig dynamicConfig)
        {
            var assetsBaseUrl = dynamicConfig.Get<string>("stage_data:fs_assets_url");
            var metachallengeVideoRelativePath = dynamicConfig.Get<string>("stage_data:metachallenge_video_path");
            // Placeholder example: base "A" and relative path "v/{id}.mp4" give "A/v/{0}.mp4",
            // which is ready for string.Format with a challenge id.
            VideoPathFormat = $"{assetsBaseUrl}/{metachallengeVideoRelativePath}".Replace(MetachallengeIdModifier, "{0}");
        }

        public string VideoPathFormat { get; }
    }
}
