/*
 * Hands each visible reel entity to overridable drawing hooks every frame. Update walks the
 * entities that carry a drawable id, a position and a reel index, calls OnBeginUpdate once, then
 * calls OnUpdate for each visible entity whose id is not -1, passing its reel, its id and a
 * position that is whole when the entity is still. Both hooks are empty here, so a subclass does
 * the actual drawing. GetReel can be overridden to report a different reel, and SetVisible writes
 * the flag that Update checks.
 */
using System;
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
  public class RenderSystemBase : AbstractSystem
  {
    protected readonly InternalReelsConfig Config;
    protected readonly Index DrawIndex;
    protected readonly Index PosIndex;
    protected readonly Index ReelIndex;
    protected readonly Index VisibleIndex;
    protected readonly Index VelocityIndex;

    protected Filter Filter;
    protected IArrayHolder<Entity> Drawable;

    public RenderSystemBase(Engine entitiesEngine, InternalReelsConfig config) : base(entitiesEngine)
    {
      Config = config;
      DrawIndex = entitiesEngine.GetComponentIndex(ComponentNames.DrawableIndex);
      PosIndex = entitiesEngine.GetComponentIndex(ComponentNames.Position);
      ReelIndex = entitiesEngine.GetComponentIndex(ComponentNames.ReelIndex);
      VisibleIndex = entitiesEngine.GetComponentIndex(ComponentNames.Visible);
      VelocityIndex = entitiesEngine.GetComponentIndex(ComponentNames.Velocity);
      // Besides these three components, Update also reads Visible and Velocity from each matched
      // entity.
      Filter = entitiesEngine.GetFilterByIndex(DrawIndex, PosIndex, ReelIndex);
      Drawable = entitiesEngine.GetEntities(Filter);
    }

    public override void Update(GameTime time)
    {
      var array = Drawable.Array;
      // OnBeginUpdate runs once before any OnUpdate, even when nothing is drawn.
      OnBeginUpdate();
      for (var index = 0; index < array.Length; index++)
      {
        var entity = array[index];
        // Entities are drawn only when Visible is true. Id -1 means there is nothing to draw.
        if (entity.Get<bool>(VisibleIndex))
        {
          var id = entity.Get<int>(DrawIndex);
          if (id != -1)
          {
            var reel = GetReel(entity);
            var velocity = entity.Get<Vector2D>(VelocityIndex);
            var pos = entity.Get<Vector2D>(PosIndex);
            // A still symbol is cut to whole units so it rests on exact positions. Moving symbols
            // keep fractional positions for smooth motion.
            var position = velocity.Equals(Vector2D.Zero) ? new Vector2D((int)pos.X, (int)pos.Y) : pos;
            OnUpdate(entity, reel, id, position);
          }
        }
      }
    }

    public void SetVisible(Entity entity, bool isVisible)
    {
      // The new flag is seen the next time Update reads this entity.
      entity.Set(VisibleIndex, isVisible);
    }

    protected virtual int GetReel(Entity entity)
    {
      return entity.Get<int>(ReelIndex);
    }

    protected virtual void OnBeginUpdate()
    {
    }

    protected virtual void OnUpdate(Entity entity, int reel, int id, Vector2D position)
    {
    }
  }
}
