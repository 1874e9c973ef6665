/*
 * Copies entity cache entries between reel/line slots once a source slot becomes cached. Map
 * records that a referencing slot should receive whatever the cache holds at a target slot. When
 * an entity carrying Cached appears, Update removes that component and copies the cache entry at
 * its position into every waiting slot. It then forgets those references, so each mapping fires
 * once.
 */
using System.Collections.Generic;
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
  public class EntityCacheMappingSystem : AbstractSystem
  {
    private readonly IDictionary<EntityCachePosition, ISet<EntityCachePosition>> _references;
    private readonly IEntityCache _entityCache;
    private readonly Index _cachedIndex;
    private readonly IArrayHolder<Entity> _cachedHolder;

    public EntityCacheMappingSystem(Engine engine, IEntityCache entityCache) : base(engine)
    {
      _references = new Dictionary<EntityCachePosition, ISet<EntityCachePosition>>();
      _entityCache = entityCache;
      _cachedIndex = engine.GetComponentIndex(ComponentNames.Cached);
      var filter = engine.GetFilterByIndex(_cachedIndex);
      _cachedHolder = engine.GetEntities(filter);
    }

    public override void Update(GameTime time)
    {
      foreach (var entity in _cachedHolder.Array)
      {
        var position = entity.Get<EntityCachePosition>(_cachedIndex);
        entity.RemoveComponent(ComponentNames.Cached);
        // A missing key leaves referencing null, so an entity at a position nobody mapped is only
        // uncached.
        _references.TryGetValue(position, out var referencing);
        if (referencing != null)
        {
          foreach (var target in referencing)
          {
            _entityCache[target.ReelIndex, target.LineIndex] = _entityCache[position.ReelIndex, position.LineIndex];
          }

          _references.Remove(position);
        }
      }
    }

    public virtual void Map(int reelIndex, int lineIndex, int referencingReelIndex, int referencingLineIndex)
    {
      var targetPos = new EntityCachePosition(reelIndex, lineIndex);
      var referencingPos = new EntityCachePosition(referencingReelIndex, referencingLineIndex);
      if (!_references.TryGetValue(targetPos, out var referencing))
      {
        // The set ignores a repeated referencing slot for the same target.
        referencing = new HashSet<EntityCachePosition>();
        _references[targetPos] = referencing;
      }

      referencing.Add(referencingPos);
    }

    public virtual void ClearReferences()
    {
      _references.Clear();
    }
  }
}
