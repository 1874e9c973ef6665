/*
 * Answers whether wheel progress can be shown for a city and builds the progress info for it. The
 * session's active-city list gates availability, and the data provider's wheel model supplies both
 * the active flag and the progress data returned.
 */
using BB.Bingo.RoomModules.WheelOfOffers.Common.Models;
using JetBrains.Annotations;
using BB.Features.Communication;
using BB.Features.WheelOfOffers.Infra;

namespace BB.Bingo.RoomModules.WheelOfOffers.Common
{
    public class WheelOfOffersProgressFacade
    {
        [NotNull] private readonly IWheelOfOffersDataProvider _dataProvider;
        [NotNull] private readonly GameSession _gameSession;

        public WheelOfOffersProgressFacade(
            IWheelOfOffersDataProvider dataProvider,
            GameSession gameSession)
        {
            _dataProvider = dataProvider;
            _gameSession = gameSession;
        }

        /// <summary>
        /// Unavailable results carry no Data; callers must check IsAvailable first.
        /// </summary>
        public WheelOfOffersProgressInfo GetProgressModel(int cityId)
        {
            var isProgressAvailable = CheckProgressIsActive(cityId);

            if(!isProgressAvailable)
            {
                return new WheelOfOffersProgressInfo(false);
            }

            // Here isProgressAvailable is always true, and the progress is read again from the
            // provider, where it was just checked to be non-null.
            return new WheelOfOffersProgressInfo(isProgressAvailable, _dataProvider.WheelOfOffers.WheelProgress);
        }

        /// <summary>
        /// Checks only the session's city list, so a true result does not mean the wheel model is
        /// active or has progress, unlike GetProgressModel.
        /// </summary>
        public bool CheckIsProgressAvaliable(int cityId)
        {
            return _gameSession.GameInfo.WooActiveCities.Contains(cityId);
        }

        private bool CheckProgressIsActive(int cityId)
        {
            // The city must be in the session's active list and the wheel model active with
            // progress data present.
            return CheckIsProgressAvaliable(cityId)
                   && _dataProvider.WheelOfOffers.IsActive
                   && _dataProvider.WheelOfOffers.WheelProgress != null;
        }
    }
}
