/*
 * Builds the paths for the explanation-video views, the tooltip and the video file. It also
 * reports the module's asset bundle id to the assets loader.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.RoomBasis.Bff.Common;
using DynamicConfig;

namespace BB.Bingo.RoomModules.ExplanationVideo.Common
{
    internal class ExplanationVideoPathResolver : IExplanationVideoPathResolver, IOptionalAssetsBundleIdsProvider
    {
        private readonly IExplanationVideoInfoProvider _explanationVideoInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        private readonly string _videoPath;
        private string? _mainBundleId;

        public ExplanationVideoPathResolver(
            IExplanationVideoInfoProvider explanationVideoInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IDynamicConfig dynamicConfig)
        {
            _explanationVideoInfoProvider = explanationVideoInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;

            // The two config values are joined with no separator, so the path value must start
            // with whatever separator the assets URL lacks.
            string assetsUrl = dynamicConfig.Get<string>("stage_data:fs_assets_url");
            string videoPath = dynamicConfig.Get<string>("stage_data:explanation_city_video_path");

            _videoPath = assetsUrl + videoPath;
        }

        /// <summary>
        /// Computed on first use and then cached, so later changes to the mode count or skin are
        /// not reflected. It reads SkinName, which throws unless the provider is active. For
        /// example, 3 modes and skin "s" give
        /// "dynamic/features/bingo_modules/explanation_video/3/s".
        /// </summary>
        private string MainBundleId => _mainBundleId ??= $"dynamic/features/bingo_modules/explanation_video/{_bffModuleInfoProvider.Model.Modes.Length}/{_explanationVideoInfoProvider.SkinName}";

        public string ResolveExplanationPopupViewPath() => $"{MainBundleId}/explanation_video.object";

        /// <summary>
        /// The video file name from the info model is appended to the combined assets URL and video
        /// path with a "/".
        /// </summary>
        public string ResolveVideoAssetPath() => $"{_videoPath}/{_explanationVideoInfoProvider.InfoModel.VideoAssetName}";

        public string ResolveInfoPageViewPath() => $"{MainBundleId}/explanation_video_embedded#.object";
        
        /// <summary>
        /// Fixed path that does not depend on skin or mode count, so the tooltip does not come from
        /// the main bundle.
        /// </summary>
        public string ResolveTooltipViewPath() => "dynamic/features/bingo_modules/explanation_video/tooltip/tooltip#.object";

        /// <summary>
        /// This is a lazy iterator, so IsActive is checked when the loader enumerates it. Inactive
        /// rooms yield nothing and MainBundleId is never built.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_explanationVideoInfoProvider.IsActive)
                yield return MainBundleId;
        }
    }
}
