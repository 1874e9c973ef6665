/*
 * Registers the featured-system room module as an always-active plug-in. Collect ignores the city
 * module data and reports the fixed id, type and active flag.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Common;

namespace BB.Bingo.RoomModules.FeaturedSystem.Common
{
  internal class FeaturedSystemModuleInfoProvider : IModuleCollector, IModuleInfoProvider
  {
    public bool IsActive => true;
    public string Id => "featured_system";
    public ModuleType Type => ModuleType.PlugIn;

    public CollectResult Collect(CityModuleDto data)
    {
      return new CollectResult(Id, Type, IsActive);
    }
  }
}
