/*
 * On each Update, strips the component named at construction from every entity that also carries
 * the Sticky flag, so sticky entities cannot keep that component.
 */
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
  // ReSharper disable once ClassNeverInstantiated.Global
  public class StickyEntitySystem : AbstractSystem
  {
    private readonly IArrayHolder<Entity> _icons;
    private readonly string _componentName;

    public StickyEntitySystem(Engine engine, string componentName) : base(engine)
    {
      _componentName = componentName;
      var componentIndex = engine.GetComponentIndex(componentName);
      // The filter needs both components, so entities without the Sticky flag keep the named
      // component.
      var stickyFilter = engine.GetFilterByIndex(componentIndex, engine.GetComponentIndex(ComponentNames.StickyFlag));
      _icons = engine.GetEntities(stickyFilter);
    }

    public override void Update(GameTime time)
    {
      foreach (var entity in _icons.Array)
      {
        entity.RemoveComponent(_componentName);
      }
    }
  }
}
