/*
 * Reports the round metrics plug-in to module collection. Collect ignores the city module data it
 * receives and returns a result built from the fixed id, the plug-in type and the current active
 * flag from the feature settings.
 */
using JetBrains.Annotations;
using BB.Features.RoundMetrics.Infrastructure;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.RoundMetrics.Common
{
    [UsedImplicitly]
    internal class RoundMetricsInfoProvider : IRoundMetricsInfoProvider, IModuleCollector
    {
        private readonly IRoundMetricsFeatureSettings _roundMetricsFeatureSettings;

        public RoundMetricsInfoProvider(IRoundMetricsFeatureSettings roundMetricsFeatureSettings)
        {
            _roundMetricsFeatureSettings = roundMetricsFeatureSettings;
        }

        /// <summary>
        /// Read from the settings on each access, so Collect reflects the value at the moment it is
        /// called.
        /// </summary>
        public bool IsActive => _roundMetricsFeatureSettings.IsActive;
        public string Id { get; } = "RoundMetricsInfoProvider";
        public ModuleType Type { get; } = ModuleType.PlugIn;
        
        public CollectResult Collect(CityModuleDto cityModuleDto)
        {
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
