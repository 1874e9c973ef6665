/*
 * Overlay view that plays tutorial steps by moving state controls inside each step's node. A
 * step's node id comes from IChefTutorialNodeProvider, and its sub-steps are children named
 * step_1, step_2 and so on; showing or hiding moves the sub-step to the show or hide state. Every
 * next button found at construction, and cancellation from navigation, raise StepClosed.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;
using MonosyneUnit = Monosyne.Unit;

namespace BB.Features.Chef.Popup.Tutorial
{
    [UsedImplicitly]
    internal class ChefTutorialOverlayView : UiControl, IChefTutorialOverlayView
    {
        private readonly IChefTutorialNodeProvider _tutorialNodeProvider;

        public ChefTutorialOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager, IChefTutorialNodeProvider tutorialNodeProvider)
            : base(rootNode, contentManager)
        {
            _tutorialNodeProvider = tutorialNodeProvider;
            // Buttons are looked up once here, so a next button added to the content later is not
            // hooked to StepClosed.
            rootNode.FindAllById<ButtonNode>("btn_next")
                .ForEach(b =>
                {
                    b.Clicked += () => StepClosed();
                });
        }

        public string NavigationTag { get; } = "tutorial_popup";
        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does nothing instead of
        /// throwing.
        /// </summary>
        public event Action StepClosed = () => { };

        /// <summary>
        /// Example: sub-step 2 of a step resolves to the child named step_2 inside that step's
        /// node.
        /// </summary>
        public ContainerNode GetStepContainer(ChefTutorialStepId id, int subStep)
        {
            return Content
                .FindById(_tutorialNodeProvider.GetStepNodeId(id))
                .FindById<ContainerNode>($"step_{subStep}");
        }

        public Task ShowStepAnimatedAsync(ChefTutorialStepId tutorialId, int subStep) =>
            RunStepAnimatedAsync(tutorialId, subStep, "show");

        public Task HideStepAnimatedAsync(ChefTutorialStepId id, int subStep) =>
            RunStepAnimatedAsync(id, subStep, "hide");

        public Task WaitForStateAsync(ChefTutorialStepId id, int subStep, string state) =>
            GetStateControlNode(id, subStep).WaitForStateAsync(state, WaitForStateCondition.Any);

        /// <summary>
        /// Back navigation closes the current step like the next button and reports Async.
        /// </summary>
        public CancelResult Cancel()
        {
            StepClosed();
            return CancelResult.Async;
        }

        private Task RunStepAnimatedAsync(ChefTutorialStepId id, int subStep, string state) =>
            GetStateControlNode(id, subStep).ToStateAsync(state);

        private IControlComponentHolder GetStateControlNode(ChefTutorialStepId id, int subStep) =>
            Content
                .FindById(_tutorialNodeProvider.GetStepNodeId(id))
                .FindById<IControlComponentHolder>($"step_{subStep}");
    }
}
