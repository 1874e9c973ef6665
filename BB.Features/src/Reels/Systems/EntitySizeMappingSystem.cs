/*
 * Applies symbol sizes requested through the SymbolSize component. An entity at reel r and line l
 * of size W×H is written into every entity cache cell from (r, l) to (r+W-1, l+H-1). When
 * AfterResizeCorrection is also set, each entity already cached in those cells is unmapped first.
 * Its cached cells are handed back to the entities found at those coordinates. Both marker
 * components are removed after mapping, so each request is applied once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;

namespace BB.Features.Reels.Systems
{
    public class EntitySizeMappingSystem : AbstractSystem
    {
        private readonly IEntityCache _entityCache;
        private readonly ISymbolEnumerator _enumerator;

        // Индексы для компонентов сущностей
        private readonly Index _sizeIndex;
        private readonly Index _reelIndex;
        private readonly Index _lineIndex;
        private readonly Index _drawIndex;

        private readonly Index _correctionIndex;
        private readonly Index _enumerationIndex;

        private readonly IArrayHolder<Entity> _sizeHolder;
        private readonly IArrayHolder<Entity> _positionedHolder;

        /// <summary>
        /// Keeps entities already unmapped during one Update, so an entity spread over several
        /// covered cells is unmapped only once. It is cleared at the end of each Update.
        /// </summary>
        private readonly List<Entity> _unmappedEntities;

        public EntitySizeMappingSystem(Engine engine, IEntityCache entityCache, ISymbolEnumerator enumerator) : base(engine)
        {
            _entityCache = entityCache;
            _enumerator = enumerator;

            _sizeIndex = engine.GetComponentIndex("SymbolSize");

            _reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
            _lineIndex = engine.GetComponentIndex(ComponentNames.LineIndex);
            _drawIndex = engine.GetComponentIndex(ComponentNames.DrawableIndex);

            _correctionIndex = engine.GetComponentIndex("AfterResizeCorrection");
            _enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);

            var sizefilter = engine.GetFilterByIndex(_sizeIndex);
            _sizeHolder = engine.GetEntities(sizefilter);

            var positionedFilter = engine.GetFilterByIndex(_reelIndex, _lineIndex);
            _positionedHolder = engine.GetEntities(positionedFilter);

            _unmappedEntities = new List<Entity>();
        }

        public override void Update(GameTime time)
        {
            var entities = _sizeHolder.Array;
            foreach (var entity in entities)
            {
                var size = entity.Get<Size>(_sizeIndex);
                MapEntity(entity, size);
                entity.RemoveComponent("SymbolSize");
                entity.RemoveComponent("AfterResizeCorrection");
            }

            _unmappedEntities.Clear();
        }

        private void MapEntity(Entity entity, Size size)
        {
            var reel = entity.Get<int>(_reelIndex);
            var line = entity.Get<int>(_lineIndex);
            var needsCorrection = entity.Get<bool>(_correctionIndex);

            var newPositions = new List<Point>();
            for (var w = 0; w < size.Width; w++)
            {
                for (var h = 0; h < size.Height; h++)
                {
                    newPositions.Add(new Point(reel + w, line + h));
                }
            }

            for (var w = 0; w < size.Width; w++)
            {
                for (var h = 0; h < size.Height; h++)
                {
                    Entity old;
                    // Without the correction flag the block simply overwrites whatever the cache
                    // held in those cells.
                    if (needsCorrection && _entityCache.TryGetEntity(reel + w, line + h, out old) && !_unmappedEntities.Contains(old))
                    {
                        UnmapEntity(old, newPositions);
                        _unmappedEntities.Add(old);
                    }

                    _entityCache[reel + w, line + h] = entity;
                }
            }
        }

        private void UnmapEntity(Entity oldEntity, ICollection<Point> newPositions)
        {
            // For each cell the displaced entity occupied in the cache, this finds the first
            // entity whose own reel and line equal that cell. Cells without such an entity are
            // skipped.
            var cachedPositions = _entityCache.GetCachedPositions(oldEntity);
            var orderedEntities = new List<Tuple<Entity,Point, uint>>();
            foreach (var point in cachedPositions)
            {
                var entity = _positionedHolder.Array
                    .FirstOrDefault(e => e.Get<int>(_reelIndex) == point.X && e.Get<int>(_lineIndex) == point.Y);
                if (entity != null)
                {
                    var enumIndex = entity.Get<uint>(_enumerationIndex);
                    orderedEntities.Add(new Tuple<Entity, Point, uint>(entity, point, enumIndex));
                }
            }

            // Cells are reassigned in ascending enumeration index, so the order of cache writes
            // and draw index changes follows the entities' enumeration order.
            foreach (var tuple in orderedEntities.OrderBy(e => e.Item3))
            {
                var entity = tuple.Item1;
                var drawIndex = entity.Get<int>(_drawIndex);

                // An entity inside the new block gets draw index -1. Those outside keep a symbol,
                // with the draw index corrected through the enumerator.
                var newDrawIndex = newPositions.Contains(tuple.Item2) ? -1 : _enumerator.CorrectDrawIndex(drawIndex);

                _entityCache[tuple.Item2.X, tuple.Item2.Y] = entity;
                entity.Set(_drawIndex, newDrawIndex);
            }
        }
    }
}
