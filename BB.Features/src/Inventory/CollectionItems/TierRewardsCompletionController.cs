/*
 * Shows completion details for one tier: the date of its last earned achievement, and a completion
 * count badge while the tier is in recomplete state. The view is created and filled in
 * OnInitialize, then added to the canvas on start and removed on stop. It is refilled whenever a
 * CityCompletedEvent reaches HandleEvent. CityId and GameSession are not read in this class.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Inventory.CollectionItems.Tournament;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Inventory.Events;
using BB.Features.Models;
using Ioc;

namespace BB.Features.Inventory.CollectionItems
{
    public class TierRewardsCompletionController : ControllerBase
    {
        public class Parameters
        {
            public int CityId;
            public GameSession GameSession;
            public City.Tiers.ITier Tier;
        }

        private readonly IUiFactory _uiFactory;
        private readonly Parameters _parameters;

        private IRewardsCompletionView _view;

        public TierRewardsCompletionController(IUiFactory uiFactory, Parameters parameters)
        {
            _uiFactory = uiFactory;
            _parameters = parameters;
        }

        protected override void OnInitialize()
        {
            _view = _uiFactory.Create<IRewardsCompletionView>();
            SetEarnedDate();
            SetGoldCollectionInformation();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        /// <summary>
        /// After refreshing on completion, the event still goes to the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is CityCompletedEvent)
            {
                SetEarnedDate();
                SetGoldCollectionInformation();
            }

            return base.HandleEvent(e);
        }

        private void SetEarnedDate()
        {
            // With no earned achievement, the date is hidden instead of shown empty.
            if (_parameters.Tier.TryGetLastEarnedAchievement(out Features.Communication.Authentication.Model.Achievement achievement))
                _view.ShowDate(achievement.CollecteDate);
            else
                _view.HideDate();
        }

        private void SetGoldCollectionInformation()
        {
            // The badge shows the tier's completion count only in recomplete state, and is hidden
            // otherwise.
            if (_parameters.Tier.IsInRecompleteState())
                _view.ShowBadge(_parameters.Tier.GetCompleteCount());
            else
                _view.HideBadge();
        }
    }
}
