/*
 * Opens a map milestone screen. It first checks that the id exists in both the session's milestone
 * data and the static data repository. It then builds a facade for the id and adds either the
 * locked or the regular milestone controller under the given parent, depending on the facade's
 * info. When either source lacks the id, it logs and returns a completed task without opening
 * anything.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.MapMilestones.Controllers;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.MapMilestones.Commands {
    public class OpenMapMilestoneCommand : IOpenMapMilestoneCommand {
        private readonly Func<int, IMapMilestoneFacade> _milestoneFacadeFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly GameSession _gameSession;
        private readonly IStaticDataRepository _staticDataRepository;

        public OpenMapMilestoneCommand(
            ICreateControllerCommand createControllerCommand,
            Func<int, IMapMilestoneFacade> milestoneFacadeFactory,
            GameSession gameSession,
            IStaticDataRepository staticDataRepository)
        {
            _createControllerCommand = createControllerCommand;
            _milestoneFacadeFactory = milestoneFacadeFactory;
            _gameSession = gameSession;
            _staticDataRepository = staticDataRepository;
        }
        
        /// <summary>
        /// The returned task is the controller creation, so awaiting it waits for the controller to
        /// be added.
        /// </summary>
        public Task ExecuteAsync(ControllerBase controller, int milestonesId) {
            if (!IsMilestoneDataAvailable(milestonesId)) {
                Log.Info($"Milestone[{milestonesId}] is not available!");
                return Task.CompletedTask;
            }

            // A fresh facade is produced by the factory on every call; the chosen controller
            // receives it.
            var mapMilestoneFacade = _milestoneFacadeFactory(milestonesId);
            var milestoneInfo = mapMilestoneFacade.GetInfo();

            // Locked milestones get their own controller; every other case falls through to the
            // regular one.
            if (milestoneInfo.IsLocked)
            {
                return _createControllerCommand.CreateAndAddControllerAsync<MapMilestoneLockedController, IMapMilestoneFacade, Unit>(
                    controller, mapMilestoneFacade);
            }
            
            return _createControllerCommand.CreateAndAddControllerAsync<MapMilestoneController, IMapMilestoneFacade, Unit>(
                controller, mapMilestoneFacade);
        }

        private bool IsMilestoneDataAvailable(int milestoneId) {
            // Short-circuits: the static repository is queried only when the session data already
            // holds the id.
            return _gameSession.GameInfo.MapMilestonesData.ContainsKey(milestoneId)
                && _staticDataRepository.HasMilestone(milestoneId);
        }

        private static readonly Logger Log = LogManager.Default.GetLogger("CollectMapMilestoneCommand");
    }
}
