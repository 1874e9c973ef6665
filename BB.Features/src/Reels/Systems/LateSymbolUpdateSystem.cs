/*
 * Applies deferred symbol changes: each entity carrying a LateSymbolUpdate component has its
 * DrawableIndex set to the stored DrawId.
 */
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Utils;

namespace BB.Features.Reels.Systems
{
    public class LateSymbolUpdateSystem : AbstractSystem
    {
        private readonly Index _drawIndex;
        private readonly Index _affectedIndex;

        private readonly IArrayHolder<Entity> _affectedEntities;

        public LateSymbolUpdateSystem(Engine engine) :
            base(engine)
        {
            _drawIndex = engine.GetComponentIndex(ComponentNames.DrawableIndex);
            _affectedIndex = engine.GetComponentIndex("LateSymbolUpdate");

            var affectedfilter = engine.GetFilterByIndex(_affectedIndex);
            _affectedEntities = engine.GetEntities(affectedfilter);
        }

        public override void Update(GameTime time)
        {
            foreach (var entity in _affectedEntities.Array)
            {
                var nextInfo = entity.Get<SymbolUpdateInfo>(_affectedIndex);
                entity.Set(_drawIndex, nextInfo.DrawId);
                // Removing the component after applying it takes the entity out of the filter, so
                // each queued change is applied exactly once.
                entity.RemoveComponent("LateSymbolUpdate");
            }
        }
    }
}
