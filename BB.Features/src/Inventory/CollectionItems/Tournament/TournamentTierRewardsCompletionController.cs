/*
 * Builds the tournament rewards-completion panel for one city. The constructor resolves a city
 * facade from the city id and game session in Parameters. On initialization the controller fills a
 * view with three things: a crown level derived from the completed tier count, the jewels that
 * have a positive amount in the city's collection, and a completion date read from a stored
 * achievement. The view is created in OnInitialize, added to the canvas on start, removed on stop
 * and disposed on dispose, so the other lifecycle methods assume OnInitialize has already run.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.DailyTournaments;
using BB.Features.Inventory.CollectionItems.Tournament.Views;
using BB.Features.Models.Collections;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Inventory.CollectionItems.Tournament
{
    public class TournamentTierRewardsCompletionController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly ITournamentStateProvider _tournamentStateProvider;
        private readonly Parameters _parameters;
        private readonly ICityFacade _cityFacade;

        private ITournamentRewardsCompletionView _view;

        public TournamentTierRewardsCompletionController(
            IUiFactory uiFactory,
            Func<int, Features.Communication.GameSession, ICityFacade> cityFacadeFactory,
            ITournamentStateProvider tournamentStateProvider,
            Parameters parameters)
        {
            _uiFactory = uiFactory;
            _tournamentStateProvider = tournamentStateProvider;
            _parameters = parameters;
            // The facade is built once here from the Parameters values, so later changes to CityId
            // or GameSession in that object do not reach it.
            _cityFacade = cityFacadeFactory(_parameters.CityId, _parameters.GameSession);
        }

        protected override void OnInitialize()
        {
            // The view is created here rather than in the constructor; OnStart, OnStop and
            // OnDispose all use _view and depend on this having run.
            _view = _uiFactory.Create<ITournamentRewardsCompletionView>(true);

            var crown = GetCrownLevel();
            _view.SetCrown(crown);

            _view.SetJevels(GetJewels());

            // When no achievement is found the date block is hidden rather than filled with a
            // placeholder value.
            if (TryGetAchievement(out var achievement)) {
                var completionDate = achievement.CollecteDate;

                // The same stored date is shown either as the final date or as a plain date,
                // depending on whether the tournament state provider reports the tournament as
                // completed.
                if (_tournamentStateProvider.IsCompleted)
                {
                    _view.ShowFinalDate(completionDate);
                }
                else
                {
                    _view.ShowDate(completionDate);
                }
            } else {
                _view.HideDate();
            }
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
        /// Maps the completed tier count to a crown. For example, 3 completed tiers gives Gold,
        /// while 0, a negative count or anything above 5 falls to Default.
        /// </summary>
        private CrownLevel GetCrownLevel()
        {
            switch (_cityFacade.TiersInfo.GetCompletedTiersCount()) {
                case 1: return CrownLevel.Bronze;
                case 2: return CrownLevel.Silver;
                case 3: return CrownLevel.Gold;
                case 4: return CrownLevel.Platinum;
                case 5: return CrownLevel.Elite;
                default: return CrownLevel.Default;
            }
        }

        /// <summary>
        /// An item counts only when its Amount is above zero, and its Id is cast directly to Jewel,
        /// so item ids must line up with Jewel values; the order follows Collection.Items.
        /// </summary>
        private Jewel[] GetJewels()
        {
            return _cityFacade.Collection.Items
                .Where(c => c.Amount > 0)
                .Select(c => (Jewel) c.Id)
                .ToArray();
        }

        /// <summary>
        /// Example: if this city's stored completed level is 7 and the current tier has levels 5 to
        /// 9, level 7 is used. If the stored value is 12 and no level matches, the highest level of
        /// the tier (9) is used instead. The method returns false when the stored level is not
        /// positive or when the achievement lookup for that level's AchievementId yields null.
        /// </summary>
        private bool TryGetAchievement(out Features.Communication.Authentication.Model.Achievement achievement)
        {
            var lastCompletedCityLevel = _parameters.GameSession.GameInfo.CitiesCompleted.GetWithDefault(_parameters.CityId);

            if (lastCompletedCityLevel > 0) {
                var tier = _cityFacade.TiersInfo.GetCurrentTier();
                var levels = tier.GetAllCityLevels();

                var level = levels.FirstOrDefault(x => x.Level == lastCompletedCityLevel) ?? levels.MaxBy(x => x.Level);
                achievement = _parameters.GameSession.GameInfo.Achievements.GetWithDefault(level.AchievementId);

                return achievement != null;
            }

            achievement = null;
            return false;
        }

        /// <summary>
        /// Input handed in at construction; CityId and GameSession choose both the facade and the
        /// game info read for completion data.
        /// </summary>
        public class Parameters
        {
            public int CityId;
            public Features.Communication.GameSession GameSession;
        }
    }
}
