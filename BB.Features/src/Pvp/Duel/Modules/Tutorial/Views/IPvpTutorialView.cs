/*
 * Tutorial overlay view. It exposes a fade component, highlight calls for the card animations, the
 * user card, powerups, the ball panel and steps, and tooltips keyed by step name.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Views
{
    internal interface IPvpTutorialView : IContentView, IDisposableOwner
    {
        PvpTutorialFadeComponent FadeComponent { get; }

        void HighlightCardAnimations();
        void HighlightUserCard();
        void HighlightPowerups();
        void HighlightBallPanel();
        void HighlightSteps();

        /// <summary>
        /// The world position is optional and defaults to null. HideTooltip takes the same step
        /// name as this method.
        /// </summary>
        Task ShowTooltipAsync(string stepName, CancellationToken token, Vector2D? worldPosition = null);
        void HideTooltip(string stepName);
    }
}
