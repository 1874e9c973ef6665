/*
 * Result of loading a saga: game data, the saga with its levels, hint widget thresholds, features
 * to open, a refund and an opening narrative, plus two flags. The data members are readonly
 * fields, but ShowTutorial and ShowSoundPopup are properties with public setters, so code holding
 * the model can change them after construction.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.HiddenObjects.Common.Models
{
    internal class GetSagaModel
    {
        public readonly GameDataModel GameData;
        public readonly SagaModel Saga;
        public readonly HintsWidgetModel HintsWidget;
        public readonly FeatureModel[] FeaturesOpen;
        public readonly RefundModel Refund;
        public readonly NarrativeModel NarrativeOpenSaga;

        public GetSagaModel(
            GameDataModel gameData,
            SagaModel saga,
            HintsWidgetModel hintsWidget,
            FeatureModel[] featuresOpen,
            RefundModel refund,
            NarrativeModel narrativeOpenSaga,
            bool showTutorial,
            bool showSoundPopup)
        {
            GameData = gameData;
            Saga = saga;
            HintsWidget = hintsWidget;
            FeaturesOpen = featuresOpen;
            Refund = refund;
            NarrativeOpenSaga = narrativeOpenSaga;
            ShowTutorial = showTutorial;
            ShowSoundPopup = showSoundPopup;
        }

        public bool ShowTutorial { get; set; }
        public bool ShowSoundPopup { get; set; }
    }
}
