/*
 * Team navigation request made of a target type, a go-back flag, a featured system flag and
 * type-specific parameters. The constructor is private, so instances come only from Previous,
 * Close or the Create factories. Callers read the parameters back through
 * TryGetNavigationParameter, giving the subclass they expect.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamNavigationModel
    {
        /// <summary>
        /// Previous and Close differ only in ShouldNavigateToPrevious; both use type None with
        /// empty base parameters.
        /// </summary>
        public static readonly TeamNavigationModel Previous = new TeamNavigationModel(TeamNavigationType.None, true, new TeamNavigationParameters());
        public static readonly TeamNavigationModel Close = new TeamNavigationModel(TeamNavigationType.None, false, new TeamNavigationParameters());

        public readonly TeamNavigationType Type;
        public readonly bool ShouldNavigateToPrevious;
        public readonly bool ShouldTriggerFeaturedSystem;

        private readonly TeamNavigationParameters _navigationParameters;

        private TeamNavigationModel(TeamNavigationType type, bool shouldNavigateToPrevious, 
            TeamNavigationParameters navigationParameters, bool shouldTriggerFeaturedSystem = false)
        {
            Type = type;
            ShouldNavigateToPrevious = shouldNavigateToPrevious;
            _navigationParameters = navigationParameters;
            ShouldTriggerFeaturedSystem = shouldTriggerFeaturedSystem;
        }

        /// <summary>
        /// True for Close, which has type None and no back navigation. False for Previous and for
        /// any model with a real target.
        /// </summary>
        public bool IsClose => !ShouldNavigateToPrevious && Type == TeamNavigationType.None;

        /// <summary>
        /// Uses plain base parameters, so TryGetNavigationParameter succeeds here only when asked
        /// for TeamNavigationParameters itself.
        /// </summary>
        public static TeamNavigationModel Create(TeamNavigationType navigationType, bool shouldTriggerFeaturedSystem = false)
        {
            return new TeamNavigationModel(navigationType, false, new TeamNavigationParameters(), shouldTriggerFeaturedSystem);
        }

        public static TeamNavigationModel CreateInfo(string teamId)
        {
            return new TeamNavigationModel(TeamNavigationType.InfoPopup, false, new TeamInfoPopupNavigationParameters(teamId));
        }

        public static TeamNavigationModel CreateMain(bool shouldTriggerFeaturedSystem, bool showTeamCreatedPopup = false)
        {
            return new TeamNavigationModel(TeamNavigationType.MainPopup, false, new TeamMainPopupNavigationParameters(showTeamCreatedPopup), shouldTriggerFeaturedSystem);
        }

        /// <summary>
        /// Casts the stored parameters with as, so a mismatch yields null and false. For example,
        /// asking a CreateMain model for TeamInfoPopupNavigationParameters fails.
        /// </summary>
        public bool TryGetNavigationParameter<T>(out T parameters) where T : TeamNavigationParameters
        {
            parameters = _navigationParameters as T;
            return parameters != null;
        }
    }
}
