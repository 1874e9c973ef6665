/*
 * Assigns a new symbol to each entity that PortalSystem wrapped. For a nonzero RelocatedFlag,
 * Update shifts the enumeration index one full LineCount in the wrap direction. It then asks the
 * icon enumerator for the drawable at that reel and index and stores both. The lookup methods find
 * an entity by reel and enumeration index among the same filtered entities.
 */
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
  // ReSharper disable once ClassNeverInstantiated.Global
  public class SymbolPlacementSystem : AbstractSystem
  {
    private readonly Index _relocatedFlagIndex;
    private readonly Index _groupIdIndex;
    private readonly Index _drawableIdIndex;
    private readonly Index _enumerationIndex;
    private readonly IArrayHolder<Entity> _relocatedHolder;
    private readonly IIconEnumerator _iconEnumerator;
    private readonly InternalReelsConfig _config;

    public SymbolPlacementSystem(Engine engine, IIconEnumerator iconEnumerator, InternalReelsConfig config) : base(engine)
    {
      _iconEnumerator = iconEnumerator;
      _config = config;
      _relocatedFlagIndex = engine.GetComponentIndex(ComponentNames.RelocatedFlag);
      // Reads the ReelIndex component, here called the group id.
      _groupIdIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
      _drawableIdIndex = engine.GetComponentIndex(ComponentNames.DrawableIndex);
      _enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);
      var relocatedFilter = engine.GetFilterByIndex(_groupIdIndex, _enumerationIndex, _relocatedFlagIndex, _drawableIdIndex);
      _relocatedHolder = engine.GetEntities(relocatedFilter);
    }

    public override void Update(GameTime time)
    {
      foreach (var entity in _relocatedHolder.Array)
      {
        var direction = entity.Get<int>(_relocatedFlagIndex);
        if (direction != 0)
        {
          var enumerationIndex = entity.Get<uint>(_enumerationIndex);
          if (direction > 0)
          {
            // With LineCount 3, index 7 becomes 10 on a positive wrap or 4 on a negative one;
            // subtracting below zero wraps around as uint.
            enumerationIndex += (uint)_config.LineCount;
          }
          else if (direction < 0)
          {
            enumerationIndex -= (uint)_config.LineCount;
          }

          var reel = entity.Get<int>(_groupIdIndex);
          // Requested after the shift, so the drawable matches the new index.
          var id = _iconEnumerator.GetNext(reel, enumerationIndex);
          entity.Set(_enumerationIndex, enumerationIndex);
          entity.Set(_drawableIdIndex, id);
        }
      }
    }

    public void SetDrawableId(int drawableId, int groupId, uint enumerationId)
    {
      foreach (var entity in _relocatedHolder.Array)
      {
        // Only the first matching entity is changed.
        if (groupId == entity.Get<int>(_groupIdIndex) && enumerationId == entity.Get<uint>(_enumerationIndex))
        {
          entity.Set(_drawableIdIndex, drawableId);
          return;
        }
      }
    }

    public int GetDrawableId(int groupId, uint enumerationId)
    {
      foreach (var entity in _relocatedHolder.Array)
      {
        if (groupId == entity.Get<int>(_groupIdIndex) && enumerationId == entity.Get<uint>(_enumerationIndex))
        {
          return entity.Get<int>(_drawableIdIndex);
        }
      }

      // Returned when no entity matches.
      return -3;
    }
  }
}
