/*
 * Turns a game link action into a map milestone action model. A MapMilestone link opens the
 * milestone popup for a resolved id, and a MapMilestoneInfo link opens the info popup with id 0.
 * Other links, and MapMilestone links whose destination cannot be resolved, leave the model null
 * and return false. The destination may be the most advanced keyword, a threshold key mapped to a
 * prize type, or a numeric id that must have available data.
 */
using System.Collections.Generic;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.MapMilestones.Models;
using XLog;

namespace BB.Features.MapMilestones.Converters
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class MapMilestoneGameLinkActionConverter : IMapMilestoneGameLinkActionConverter
    {
        private const string MostAdvanced = "most_advanced";

        private static readonly Logger Log = LogManager.Default.GetLogger("MapMilestoneGameLinkActionConverter");

        private readonly IErrorHandler _errorHandler;
        private readonly IMapMilestonesDataFacade _mapMilestonesDataFacade;

        /// <summary>
        /// Each threshold key maps to the prize type whose highest-threshold milestone is looked
        /// up.
        /// </summary>
        private readonly Dictionary<string, MapMilestonePrizeType> _milestonePrizeTypes =
            new Dictionary<string, MapMilestonePrizeType>()
            {
                ["threshold_1"] = MapMilestonePrizeType.Generic,
                ["threshold_2"] = MapMilestonePrizeType.DailyBonus
            };

        public MapMilestoneGameLinkActionConverter(IErrorHandler errorHandler,
            IMapMilestonesDataFacade mapMilestonesDataFacade)
        {
            _errorHandler = errorHandler;
            _mapMilestonesDataFacade = mapMilestonesDataFacade;
        }

        public bool TryConvert(GameLinkAction action, out MapMilestoneActionModel actionModel)
        {
            actionModel = null;

            switch (action.Link)
            {
                // The when clause resolves the id; if it fails, no case matches and the method
                // returns false.
                case LinkType.MapMilestone when TryGetMapMilestoneId(action, out var milestoneId):
                    actionModel = new MapMilestoneActionModel(MapMilestoneActionType.OpenMapMilestonePopup, milestoneId);
                    break;
                case LinkType.MapMilestoneInfo:
                    actionModel = new MapMilestoneActionModel(MapMilestoneActionType.OpenMapMilestoneInfoPopup, 0);
                    break;
            }

            return actionModel != null;
        }

        private bool TryGetMapMilestoneId(GameLinkAction action, out int id)
        {
            id = default;

            // Without milestone data nothing can be resolved, so every destination fails here with
            // a warning.
            if (!_mapMilestonesDataFacade.HasMilestones)
            {
                Log.Warn("Could not find any milestones data.");
                return false;
            }

            if (action.Destination == MostAdvanced)
            {
                id = _mapMilestonesDataFacade.GetMostAdvancedMilestoneId();
                return true;
            }

            // A threshold key with no matching milestone yields id 0, which falls back to the most
            // advanced milestone; this path returns true in both cases.
            if (_milestonePrizeTypes.TryGetValue(action.Destination, out var prizeType))
            {
                id = _mapMilestonesDataFacade.GetMilestoneIdWithHighestThreshold(prizeType);
                if (id == 0)
                {
                    id = _mapMilestonesDataFacade.GetMostAdvancedMilestoneId();
                }

                return true;
            }

            // A numeric id must also pass the availability check, and an unavailable id is
            // reported through the error handler instead of being logged.
            if (!int.TryParse(action.Destination, out id))
            {
                Log.Warn($"Could not parse destination. Destination is {action.Destination}.");
                return false;
            }

            if (!_mapMilestonesDataFacade.IsMilestoneDataAvailable(id))
            {
                var message = $"Milestone with id: {id} isn`t available.";
                _errorHandler.Handle(new ReportableError(16204, message));
                return false;
            }

            return true;
        }
    }
}
