/*
 * Describes a round result component for wheel progress. Progress is initialised with or without a
 * tier and set from float min, current and max values. It also exposes its ProgressBarNode and
 * calculated progress coordinates, and can blink, show and hide.
 */
using BB.Assets;
using BB.Features.City.Tiers;
using BB.Features.RoundResults.View.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.Views
{
    public interface IWheelProgressRoundSummaryComponent : IRoundResultViewComponent, IContentView, IDisposableOwner
    {
        void InitProgress(ITier tier);

        void InitProgress();

        void SetProgress(float min, float current, float max);

        ProgressBarNode GetProgress();

        void Blink();

        Vector2D CalculateProgressCoordinates();

        void Show();

        void Hide();
    }
}
