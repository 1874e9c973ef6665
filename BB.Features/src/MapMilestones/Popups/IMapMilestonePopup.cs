/*
 * Main milestone popup with a Unit result. It raises CollectClicked with a bool and raises
 * InfoClicked. It exposes progress components and container nodes for objectives, the daily bonus
 * panel and the tutorial. It offers show, disable and hide calls for the collect button, a road
 * sign taking current and max ints, and fade, confetti and share checkbox controls.
 */
using BB.Assets;
using BB.Features.MapMilestones.Views;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.MapMilestones.Popups
{
    public interface IMapMilestonePopup : IContentViewWithResult<Unit>
    {
        event Action<bool> CollectClicked;
        event Action InfoClicked;

        ICityStarsProgressViewComponent CityStarsProgressViewComponent { get; }
        IMilestoneProgressViewComponent MilestoneProgressViewComponent { get; }
        ContainerNode ObjectivesContainer { get; }
        ContainerNode DailyBonusPanelContainer { get; }
        ContainerNode TutorialContainer { get; }
        string Title { set; }

        void ShowCollectButton();
        void DisableCollectButton();
        void HideCollectButton();
        void SetProgressRoadSign(int current, int max);
        void FadeIn();
        void FadeOut();
        /// <summary>
        /// Three confetti levels are available: none, light and complete.
        /// </summary>
        void ShowNoConfetti();
        void ShowLightConfetti();
        void ShowCompleteConfetti();
        void ShowShareCheckbox();
        void HideShareCheckbox();
    }
}
