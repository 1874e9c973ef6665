/*
 * Read-only settings for one room's explanation video. SkinName selects the asset bundle,
 * VideoAssetName names the video file, and the remaining fields decide whether the popup and the
 * tooltip appear.
 */
namespace BB.Bingo.RoomModules.ExplanationVideo.Common.Models
{
    internal class ExplanationVideoInfoModel
    {
        public readonly string SkinName;
        public readonly string VideoAssetName;
        public readonly bool ShowOnStart;
        public readonly bool IsShowTooltip;
        /// <summary>
        /// Milliseconds; the controller passes this as the tooltip's display time.
        /// </summary>
        public readonly int TooltipDurationMs;
        
        public ExplanationVideoInfoModel(string skinName, string fileName, bool showOnStart, bool isShowTooltip, int tooltipDurationMs)
        {
            SkinName = skinName;
            VideoAssetName = fileName;
            ShowOnStart = showOnStart;
            IsShowTooltip = isShowTooltip;
            TooltipDurationMs = tooltipDurationMs;
        }
    }
}
