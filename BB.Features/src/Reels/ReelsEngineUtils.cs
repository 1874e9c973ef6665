/*
 * Extension helpers on ReelEngineBase that find, read and change the entity standing at a
 * reel/line cell, and that manage sticky entities marked with StickyFlag. Component indices are
 * looked up from the engine on every call rather than cached. Most lookups go through
 * GetStopedEntity. GetNonCachedEntity and the sticky helpers scan the engine's filtered entity
 * arrays linearly. Size changes are not applied here; they are left as components for
 * EntitySizeMappingSystem to consume on its next update.
 */
using System.Linq;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.Reels.Systems;
using Monosyne.Entities;

namespace BB.Features.Reels
{
    public static class ReelsEngineUtils
    {
        /// <summary>
        /// Scans every entity that has reel and line indices, skips sticky ones, and returns the
        /// first whose cell matches. It returns null when none does.
        /// </summary>
        public static Entity GetNonCachedEntity(this ReelEngineBase engine, int reel, int line)
        {
            var stickyIndex = engine.EntitiesEngine.GetComponentIndex(ComponentNames.StickyFlag);
            var lineIndex = engine.EntitiesEngine.GetComponentIndex(ComponentNames.LineIndex);
            var reelIndex = engine.EntitiesEngine.GetComponentIndex(ComponentNames.ReelIndex);

            var filter = engine.EntitiesEngine.GetFilterByIndex(reelIndex, lineIndex);
            return engine.EntitiesEngine.GetEntities(filter).Array
                .FirstOrDefault(e => !e.Get<bool>(stickyIndex) && e.Get<int>(reelIndex) == reel && e.Get<int>(lineIndex) == line);
        }

        public static int GetStoppedEntityId(this ReelEngineBase engine, int reel, int line)
        {
            var entity = engine.GetStopedEntity(reel, line);
            if (entity != null)
            {
                var idIndex = engine.EntitiesEngine.GetComponentIndex(ComponentNames.DrawableIndex);
                return entity.Get<int>(idIndex);
            }

            // -1 signals that no stopped entity sits at the cell, since a real drawable index is
            // read from the entity.
            return -1;
        }

        public static Monosyne.Vector2D GetStoppedEntityPosition(this ReelEngineBase engine, int reelIndex, int lineIndex, bool useCache = true)
        {
            // With useCache false the sticky-skipping scan is used instead of GetStopedEntity, so
            // the result can differ while the cache and the entities disagree.
            var entity = useCache ? engine.GetStopedEntity(reelIndex, lineIndex) : GetNonCachedEntity(engine, reelIndex, lineIndex);
            if (entity != null)
            {
                var posIndex = engine.EntitiesEngine.GetComponentIndex(ComponentNames.Position);
                return entity.Get<Monosyne.Vector2D>(posIndex);
            }
            // A missing entity yields (0,0), which cannot be told apart from an entity actually
            // placed at the origin.
            return Monosyne.Vector2D.Zero;
        }

        public static void ChangeSymbolId(this ReelEngineBase engine, int reelIndex, int lineIndex, int newId)
        {
            var entity = engine.GetStopedEntity(reelIndex, lineIndex);
            if (entity != null)
            {
                var idIndex = engine.EntitiesEngine.GetComponentIndex(ComponentNames.DrawableIndex);
                // Written straight into DrawableIndex, so it takes effect at once, unlike the
                // deferred LateSymbolUpdate path.
                entity.Set(idIndex, newId);
            }
        }

        public static void ChangeSymbolSize(this ReelEngineBase engine, int reelIndex, int lineIndex, Monosyne.Size size, bool needsCorrection)
        {
            var entity = engine.GetStopedEntity(reelIndex, lineIndex);
            if (entity != null)
            {
                // Only marks the entity. On its next Update, EntitySizeMappingSystem maps the size
                // over the cache and removes both markers; the correction flag asks it to unmap
                // the entities it displaces.
                entity.AddComponent("SymbolSize", size);
                if (needsCorrection)
                {
                    entity.AddComponent("AfterResizeCorrection", true);
                }
            }
        }

        public static Entity PlaceStickyEntity(this ReelEngineBase engine, int reel, int line, int id)
        {
            var entity = new Entity(engine.EntitiesEngine);
            InitializeStickyEntity(entity,
                new Monosyne.Vector2D((float) System.Math.Ceiling(reel*engine.ReelConfig.SymbolSize.X+engine.ReelConfig.Offset.X), line*engine.ReelConfig.SymbolSize.Y),
                reel, line, id);
            // Registered only after all components are added, so the engine's filters see a
            // complete entity.
            entity.Register();
            return entity;
        }

        public static Entity GetStickyEntity(this ReelEngineBase engine, int reel, int line)
        {
            var lineIndex = engine.EntitiesEngine.GetComponentIndex(ComponentNames.LineIndex);
            var reelIndex = engine.EntitiesEngine.GetComponentIndex(ComponentNames.ReelIndex);
            // The filter matches on StickyFlag alone; reel and line are compared in the loop, and
            // the first match wins.
            var filter = engine.EntitiesEngine.GetFilterByIndex(engine.EntitiesEngine.GetComponentIndex(ComponentNames.StickyFlag));
            foreach (var entity in engine.EntitiesEngine.GetEntities(filter).Array)
            {
                var entityReel = entity.Get<int>(reelIndex);
                var entityLine = entity.Get<int>(lineIndex);
                if (entityReel == reel && entityLine == line)
                {
                    return entity;
                }
            }
            return null;
        }

        public static void RemoveStickyEntity(this ReelEngineBase engine, int reel, int line)
        {
            var entity = GetStickyEntity(engine, reel, line);
            if (entity != null)
            {
                // Does nothing when no sticky entity is found at the cell.
                entity.Unregister();
            }
        }

        public static void RemoveAllStickyEntities(this ReelEngineBase engine)
        {
            var filter = engine.EntitiesEngine.GetFilterByIndex(engine.EntitiesEngine.GetComponentIndex(ComponentNames.StickyFlag));
            foreach (var entity in engine.EntitiesEngine.GetEntities(filter).Array)
            {
                entity.Unregister();
            }
        }

        /// <summary>
        /// Gives a sticky entity the same components a reel symbol needs, plus StickyFlag, so
        /// render and animation systems can treat it like a normal symbol. It starts visible, with
        /// a fresh animation state.
        /// </summary>
        public static void InitializeStickyEntity(Entity entity, Monosyne.Vector2D position, int reel, int line, int id)
        {
            entity.AddComponent(ComponentNames.Position, position);
            entity.AddComponent(ComponentNames.DrawableIndex, id);
            entity.AddComponent(ComponentNames.ReelIndex, reel);
            entity.AddComponent(ComponentNames.LineIndex, line);
            entity.AddComponent(ComponentNames.Visible, true);
            entity.AddComponent(ComponentNames.StickyFlag, true);
            entity.AddComponent(ComponentNames.ProcessAnimation, new EntityAnimationInfo());
        }
    }
}
