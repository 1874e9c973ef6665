/*
 * Tutorial overlay keyed by step id and sub-step. It returns a step's container node, shows or
 * hides a step with animation, waits for a named state, and raises StepClosed. The animated show
 * and hide calls default the sub-step to 1.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Tutorial
{
    internal interface IChefTutorialOverlayView : IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action StepClosed;

        ContainerNode GetStepContainer(ChefTutorialStepId id, int subStep);

        Task ShowStepAnimatedAsync(ChefTutorialStepId id, int subStep = 1);

        Task HideStepAnimatedAsync(ChefTutorialStepId id, int subStep = 1);

        Task WaitForStateAsync(ChefTutorialStepId id, int subStep, string state);
    }
}
