/*
 * Garden area of the banner panel. It raises GardenButtonClicked, shows watering boosters and
 * switches among collect, watering, planting and timer modes. It also sets the ready-ingredient
 * count, the timer text and the feature status.
 */
using System;
using BB.Assets;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Garden
{
    internal interface IChefGardenFeatureAreaView : IContentView
    {
        event Action GardenButtonClicked;

        void SetAutoWateringBoostStatus(bool active);
        void ShowWateringMultiplierBoost();
        void ShowAutoWateringBoost();
        void ShowAllWateringBoosters();
        void HideBoosterIcon();

        void SetReadyToCollectIngredients(int count);
        void SetReadyToCollectMode();
        void SetWateringAvailableMode();
        void SetReadyToPlantMode();
        void SetWateringTimerMode();
        void SetWateringTimerText(TimeSpan timeSpan);
        void SetGardenFeatureStatus(bool active);
    }
}
