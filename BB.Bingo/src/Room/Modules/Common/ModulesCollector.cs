/*
 * Asks each IModuleCollector about the same CityModuleDto and keeps only results marked Collected.
 * It turns each kept result into a ModuleModel, in the order of the collectors array. There is no
 * deduplication, so two collectors reporting the same id yield two models.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common
{
    internal class ModulesCollector : IModulesCollector
    {
        private readonly IModuleCollector[] _modulesCollectors;

        public ModulesCollector([NotNull, ItemCanBeNull] IModuleCollector[] modulesCollectors)
        {
            _modulesCollectors = modulesCollectors;
        }

        public IReadOnlyCollection<ModuleModel> Collect(CityModuleDto data)
        {
            return _modulesCollectors
                .Select(c => c.Collect(data))
                .Where(r => r.Collected)
                .Select(r => new ModuleModel(r.ModuleId, r.ModuleType))
                .ToList();
        }
    }
}
