/*
 * Holds the latest teams round summary model between whatever sets it and the TeamsState round
 * summary step that reads it, and reports the module's id, type and active flag to the room module
 * collector. The model stays in place until ResetRoundSummaryModel clears it. TeamsState also
 * checks its RoundId, so a model from an earlier round is not shown.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Teams.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Teams.Common;

namespace BB.Bingo.RoomModules.Teams.Common
{
    internal class TeamsInfoProvider : ITeamsInfoProvider, IModuleCollector
    {
        private readonly ITeamsSettings _teamsSettings;

        public TeamsInfoProvider(ITeamsSettings teamsSettings)
        {
            _teamsSettings = teamsSettings;
        }

        public bool IsActive => _teamsSettings.IsFeatureActive;
        public string Id => "TeamsInfoProvider";
        public ModuleType Type => ModuleType.PlugIn;
        public bool IsRoundSummaryAnimationAvailable => RoundSummaryModel != null;
        public TeamsRoundSummaryModel RoundSummaryModel { get; private set; }
        
        public CollectResult Collect(CityModuleDto data)
        {
            return new CollectResult(Id, Type, IsActive);
        }

        public void SetRoundSummaryModel(TeamsRoundSummaryModel model)
        {
            RoundSummaryModel = model;
        }

        public void ResetRoundSummaryModel()
        {
            RoundSummaryModel = null;
        }
    }
}
