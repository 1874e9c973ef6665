/*
 * Fills side-mission UI components, in order, from the updater's side missions. Components beyond
 * the number of missions are hidden. Each component's rewards are awaited one after another. The
 * token is checked before every component; cancellation returns at once and leaves the remaining
 * components untouched rather than hidden.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views.Components;
using BB.Features.Rewards.Command;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Dice.Common.Commands 
{ 
    internal class SetupSideMissionsCommand : ISetupSideMissionsCommand 
    { 
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IDiceMinigameDataUpdater _dataUpdater;
        private readonly IDiceMinigameDataFacade _dataFacade;
        public SetupSideMissionsCommand(  
            ISetupRewardsComponentCommand setupRewardsComponentCommand, 
            IDiceMinigameDataUpdater dataUpdater, 
            IDiceMinigameDataFacade dataFacade) 
        { 
            _setupRewardsComponentCommand = setupRewardsComponentCommand; 
            _dataUpdater = dataUpdater; 
            _dataFacade = dataFacade; 
        } 
        public async Task ExecuteAsync( 
            IList<ISideMissionComponent> sideMissionsComponents,  
            CancellationToken token) 
        { 
            // Takes a list snapshot of the values so they can be read by index. Their order is the
            // enumeration order of Values.
            var sideMissions = _dataUpdater.SideMissions.Values.ToList();
            for (int i = 0; i < sideMissionsComponents.Count; i++) 
            { 
                if (token.IsCancellationRequested) 
                { 
                    return; 
                } 
                var missionComponent = sideMissionsComponents[i];    
                // Checks the index against both the live Count and the snapshot. For example, with
                // 4 components and 2 missions, components 0 and 1 are set up and components 2 and
                // 3 are hidden.
                if (i < _dataUpdater.SideMissions.Count && i < sideMissions.Count) 
                { 
                    await SetupComponentAsync( 
                        missionComponent, 
                        sideMissions[i],  
                        token); 
                } 
                else 
                { 
                    missionComponent.Hide(); 
                }    
            } 
        } 
        /// <summary>
        /// Fills one component's id, header and progress, then returns the reward setup task for
        /// the caller to await.
        /// </summary>
        private Task SetupComponentAsync( 
            ISideMissionComponent component, 
            SideMissionModelWrapper sideMission, 
            CancellationToken token) 
        { 
            component.MissionId = sideMission.Id; 
            component.IsActive = true; 
            component.SetMissionHeader(sideMission.TargetHeader); 
            // Progress is given a starting value of 0 together with the mission's goal and current
            // value.
            component.SetMissionProgress(0, sideMission.Goal, sideMission.Current); 
            // On first opening the component is hidden even though IsActive was just set. Its
            // rewards are still set up, so it is ready when shown later.
            if (_dataFacade.IsFirstOpening) 
            { 
                component.Hide(); 
            } 
            return _setupRewardsComponentCommand.ExecuteAsync( 
                component.RewardsComponent,  
                sideMission.Rewards,  
                token); 
        } 
    } 
} 
