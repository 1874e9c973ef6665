/*
 * Popup for the ask-for-ingredient tutorial explanation that animates its step_1 control between
 * show and hide states. Setup(true) switches both animations to the show_bb and hide_bb variants.
 * The next button closes it with Unit.Nothing, and the back button is ignored.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Resources;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne;
using System.Threading.Tasks;
using MonosyneUnit = Monosyne.Unit;

namespace BB.Features.Chef.Popup.Tutorial
{
    [UsedImplicitly]
    internal class IngredientPopupAskForIngredientTutorialStepView : Popup<Unit>, 
        IIngredientPopupAskForIngredientTutorialStepView
    {
        private readonly ControlNode _stepStates;

        private bool _supportSendingGiftsExclusively;

        public IngredientPopupAskForIngredientTutorialStepView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // Both nodes are looked up with verification in the constructor, so a missing step_1
            // or next button fails when the popup is built.
            _stepStates = rootNode.FindByIdAndVerify<ControlNode>("step_1");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_next"), Unit.Nothing);
            IgnoreBackButton();
        }

        public Task ShowAsync()
        {
            return _stepStates.ToStateAsync(_supportSendingGiftsExclusively ? "show_bb" : "show");
        }

        public Task HideAsync()
        {
            return _stepStates.ToStateAsync(_supportSendingGiftsExclusively ? "hide_bb" : "hide");
        }

        /// <summary>
        /// Call before ShowAsync; HideAsync reads the same flag, so changing it between show and
        /// hide pairs a show with the other variant's hide.
        /// </summary>
        public void Setup(bool supportSendingGiftsExclusively)
        {
            _supportSendingGiftsExclusively = supportSendingGiftsExclusively;
        }
    }
}
