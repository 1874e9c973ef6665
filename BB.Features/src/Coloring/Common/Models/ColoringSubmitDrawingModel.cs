/*
 * Readonly result bundle for a submitted drawing. Rewards come twice, once for the drawing and
 * once for the studio, each as a long id array, a RewardModel array and a feedpost. The
 * constructor only assigns its fourteen arguments, so arrays stay shared with the caller and nulls
 * stay null. BonusDrawing is a field of its own and need not be the same object as Drawing.
 */
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringSubmitDrawingModel
    {
        public readonly ColoringGameDataModel GameData;
        public readonly ColoringDrawingModel Drawing;
        /// <summary>
        /// Stored apart from DrawingCompleteRewardViews. Nothing here checks that the two arrays
        /// match in length or order, so any pairing of their entries rests on the code that builds
        /// and reads them.
        /// </summary>
        public readonly long[] DrawingCompleteRewardIds;
        public readonly RewardModel[] DrawingCompleteRewardViews;
        public readonly FeedpostModel DrawingRewardsFeedpost;
        public readonly FeatureModel[] SpreadCompleteDonationFeatures;
        public readonly long[] StudioCompleteRewardIds;
        public readonly RewardModel[] StudioCompleteRewardViews;
        public readonly FeedpostModel StudioRewardsFeedpost;
        /// <summary>
        /// Same element type as Drawing.Areas, kept as its own array.
        /// </summary>
        public readonly ColoringDrawingAreaModel[] AutoPaintedAreas;
        public readonly ColoringDrawingModel BonusDrawing;
        public readonly bool ShouldShowRecompleteTutorial;
        public readonly ColoringCompletedPart CompletedParts;
        public readonly ColoringMissionModel Mission;

        public ColoringSubmitDrawingModel(ColoringGameDataModel gameData, ColoringDrawingModel drawing, long[] drawingCompleteRewardIds, RewardModel[] drawingCompleteRewardViews, FeedpostModel drawingRewardsFeedpost, FeatureModel[] spreadCompleteDonationFeatures, long[] studioCompleteRewardIds, RewardModel[] studioCompleteRewardViews, FeedpostModel studioRewardsFeedpost, ColoringDrawingAreaModel[] autoPaintedAreas, ColoringDrawingModel bonusDrawing, bool shouldShowRecompleteTutorial, ColoringCompletedPart completedParts, ColoringMissionModel mission)
        {
            GameData = gameData;
            Drawing = drawing;
            DrawingCompleteRewardIds = drawingCompleteRewardIds;
            DrawingCompleteRewardViews = drawingCompleteRewardViews;
            DrawingRewardsFeedpost = drawingRewardsFeedpost;
            SpreadCompleteDonationFeatures = spreadCompleteDonationFeatures;
            StudioCompleteRewardIds = studioCompleteRewardIds;
            StudioCompleteRewardViews = studioCompleteRewardViews;
            StudioRewardsFeedpost = studioRewardsFeedpost;
            AutoPaintedAreas = autoPaintedAreas;
            BonusDrawing = bonusDrawing;
            ShouldShowRecompleteTutorial = shouldShowRecompleteTutorial;
            CompletedParts = completedParts;
            Mission = mission;
        }
    }
}
