/*
 * Readonly bundle of the separate models handed over together for one drawing. The constructor
 * only assigns its ten arguments, with no validation, so null arguments stay null and arrays stay
 * shared with the caller.
 */
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringDrawingDataModel
    {
        public readonly ColoringGameDataModel GameData;
        public readonly ColoringDrawingModel Drawing;
        public readonly ColoringEditorModel Editor;
        public readonly FeedpostModel DrawingFeedpost;
        /// <summary>
        /// Held apart from Drawing.Areas, even though each ColoringDrawingAreaModel also carries
        /// its own IsAutoPainted flag.
        /// </summary>
        public readonly ColoringDrawingAreaModel[] AutoPaintedAreas;
        public readonly ColoringGalleryUserModel GalleryUser;
        /// <summary>
        /// Two separate feature arrays. Nothing here relates their contents to each other.
        /// </summary>
        public readonly FeatureModel[] FeaturesAddColoringItem;
        public readonly FeatureModel[] FeaturesOutOfColoringItem;
        public readonly bool ShouldShowTutorial;
        public readonly ColoringMissionModel Mission;

        public ColoringDrawingDataModel(ColoringGameDataModel gameData, ColoringDrawingModel drawing, ColoringEditorModel editor, FeedpostModel drawingFeedpost, ColoringDrawingAreaModel[] autoPaintedAreas, ColoringGalleryUserModel galleryUser, FeatureModel[] featuresAddColoringItem, FeatureModel[] featuresOutOfColoringItem, bool shouldShowTutorial, ColoringMissionModel mission)
        {
            GameData = gameData;
            Drawing = drawing;
            Editor = editor;
            DrawingFeedpost = drawingFeedpost;
            AutoPaintedAreas = autoPaintedAreas;
            GalleryUser = galleryUser;
            FeaturesAddColoringItem = featuresAddColoringItem;
            FeaturesOutOfColoringItem = featuresOutOfColoringItem;
            ShouldShowTutorial = shouldShowTutorial;
            Mission = mission;
        }
    }
}
