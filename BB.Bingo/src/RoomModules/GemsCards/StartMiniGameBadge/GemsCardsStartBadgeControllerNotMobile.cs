/*
 * The non-mobile start-minigame badge, which manages its own view. On start it asynchronously
 * builds the container with the badge inside, adds it to Canvas, and hooks the badge's Clicked. On
 * stop it unhooks the click and releases the container. A click runs the start-minigame command
 * parented to this controller.
 */
using BB.Assets;
using BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views;
using BB.Controllers;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge
{
    internal class GemsCardsStartBadgeControllerNotMobile : ControllerBase
    {
        private readonly IStartMiniGameViewsFactory _startMiniGameViewsFactory;
        private readonly IStartGemsMinigameCommand _startGemsMinigameCommand;

        private IStartMiniGameBadgeContainerView _badgeContainerView;

        public GemsCardsStartBadgeControllerNotMobile(IStartMiniGameViewsFactory startMiniGameViewsFactory,
            IStartGemsMinigameCommand startGemsMinigameCommand)
        {
            _startMiniGameViewsFactory = startMiniGameViewsFactory;
            _startGemsMinigameCommand = startGemsMinigameCommand;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            
        }

        /// <summary>
        /// Because this is async void, the view appears some time after start returns. A cancelled
        /// creation returns before anything is added or subscribed.
        /// </summary>
        protected override async void OnStart()
        {
            var createResult =
                await _startMiniGameViewsFactory.CreateNotMobileStartMiniGameBadgeAsync(StopToken);

            if (createResult.IsCancelled)
            {
                return;
            }

            _badgeContainerView = createResult.Result;
            
            Canvas.AddChild(_badgeContainerView);
            
            _badgeContainerView.BadgeView.Clicked += OnMinigameStartButtonClick;
        }
        
        protected override void OnStop()
        {
            // The null check covers a stop that happens before creation finished or after it was
            // cancelled. The field is cleared so a second stop does nothing.
            if (_badgeContainerView != null)
            {
                _badgeContainerView.BadgeView.Clicked -= OnMinigameStartButtonClick;
                
                Canvas.RemoveChild(_badgeContainerView, ComponentRemoveMode.Release);
                _badgeContainerView = null;
            }
        }
        
        protected override void OnDispose()
        {
            
        }

        private void OnMinigameStartButtonClick()
        {
            _startGemsMinigameCommand.Execute(this);
        }
    }
}
