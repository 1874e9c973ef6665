/*
 * Overrides every member of EntityCacheMappingSystem with an empty body, so no cache references
 * are mapped or cleared and nothing happens per frame.
 */
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Systems;
using Monosyne;
using Monosyne.Entities;

namespace BB.Features.Reels.Systems
{
    public class EmptyCacheMappingSystem : EntityCacheMappingSystem
    {
        public EmptyCacheMappingSystem(Engine engine, IEntityCache entityCache) : base(engine, entityCache) {}

        public override void Map(int reelIndex, int lineIndex, int referencingReelIndex, int referencingLineIndex) {}

        public override void ClearReferences() {}

        public override void Update(GameTime time) {}
    }
}
