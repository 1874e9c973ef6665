/*
 * Readonly bundle of game data, studio contents and three separate feature arrays. The constructor
 * only assigns, so the arrays stay shared with the caller and null arguments remain null. Nothing
 * links the feature arrays to one another or to the studio pages.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringStudioDataModel
    {
        public readonly ColoringGameDataModel GameData;
        public readonly ColoringStudioModel Studio;
        public readonly FeatureModel[] FeaturesAddColoringItem;
        public readonly FeatureModel[] FeaturesStudioOpen;
        public readonly FeatureModel[] FeaturesDonation;

        public ColoringStudioDataModel(ColoringGameDataModel gameData, ColoringStudioModel studio, FeatureModel[] featuresAddColoringItem, FeatureModel[] featuresStudioOpen, FeatureModel[] featuresDonation)
        {
            GameData = gameData;
            Studio = studio;
            FeaturesAddColoringItem = featuresAddColoringItem;
            FeaturesStudioOpen = featuresStudioOpen;
            FeaturesDonation = featuresDonation;
        }
    }
}
