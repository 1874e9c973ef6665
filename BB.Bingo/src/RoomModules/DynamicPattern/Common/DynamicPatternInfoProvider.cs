/*
 * Registers the dynamic-pattern module with the module-collection step and holds its info model.
 * When Collect finds a dynamic_patterns section, it converts that section into InfoModel.
 * IsActive, and so the result Collect reports, depends only on whether InfoModel has been set.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DynamicPattern.Common
{
  internal class DynamicPatternInfoProvider : IDynamicPatternInfoProvider, IModuleCollector
  {
    private readonly IDynamicPatternDataConverter _dynamicPatternDataConverter;
    
    public DynamicPatternInfoProvider(IDynamicPatternDataConverter dynamicPatternDataConverter)
    {
      _dynamicPatternDataConverter = dynamicPatternDataConverter;
    }
    
    public bool IsActive => InfoModel != null;
    /// <summary>
    /// Throws a null dereference while the module is inactive, so callers check IsActive first.
    /// </summary>
    public string SkinName => InfoModel.SkinName;
    public string Id => "dynamic_patterns";
    public ModuleType Type => ModuleType.PlugIn;
    public DynamicPatternInfoModel InfoModel { get; private set; }
    
    public CollectResult Collect(CityModuleDto modulesDto)
    {
      var dynamicPatternDto = modulesDto.dynamic_patterns;
      // A missing section leaves any earlier InfoModel in place, so the module is never switched
      // back to inactive here.
      if (dynamicPatternDto != null)
      {
        InfoModel = _dynamicPatternDataConverter.ToInfoModel(dynamicPatternDto);
      }
      
      return new CollectResult(Id, Type, IsActive);
    }
  }
}
