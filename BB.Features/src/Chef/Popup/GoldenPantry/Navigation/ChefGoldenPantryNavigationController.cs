/*
 * Drives the golden pantry page's navigation bar. It builds the navigation component on Canvas
 * during initialization and listens to its buttons only between start and stop. A back click
 * becomes a bubbling close-page request, and a rules click opens the rules popup.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.GoldenPantry.Rules;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry.Navigation
{
    internal class ChefGoldenPantryNavigationController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefGoldenPantryNavigationComponent> _navigationComponentFactory;
        private readonly IOpenGoldenPantryRulesPopupCommand _openGoldenPantryRulesPopupCommand;

        private IChefGoldenPantryNavigationComponent _navigationComponent;

        public ChefGoldenPantryNavigationController(System.Func<ContainerNode, IChefGoldenPantryNavigationComponent> navigationComponentFactory, 
            IOpenGoldenPantryRulesPopupCommand openGoldenPantryRulesPopupCommand)
        {
            _navigationComponentFactory = navigationComponentFactory;
            _openGoldenPantryRulesPopupCommand = openGoldenPantryRulesPopupCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() => _navigationComponent = _navigationComponentFactory(Canvas);

        protected override void OnStart()
        {
            _navigationComponent.BackClicked += OnBackClicked;
            _navigationComponent.RulesClicked += OnRulesClicked;
        }

        protected override void OnStop()
        {
            _navigationComponent.BackClicked -= OnBackClicked;
            _navigationComponent.RulesClicked -= OnRulesClicked;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Closing is left to whichever ancestor handles ChefGoldenPantryRequestClosePageEvent.
        /// </summary>
        private void OnBackClicked() => DispatchBubblingEvent(ChefGoldenPantryRequestClosePageEvent.Default);

        private async void OnRulesClicked()
        {
            // The popup runs in its own child view context, which is disposed once the command's
            // task completes or StopToken ends it.
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                await _openGoldenPantryRulesPopupCommand.ExecuteAsync(childViewContext, StopToken);
            }
        }
    }
}
