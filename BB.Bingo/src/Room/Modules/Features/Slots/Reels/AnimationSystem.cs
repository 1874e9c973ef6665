/*
 * Drives symbol animations for reel entities by finding, for each entity, the scene symbol stored
 * under its draw index in the shared SymbolModel. The animation name in AnimationParams is the key
 * into that symbol's ActionsHolder.Actions. Starting hands the matching interval action to the
 * base class through SetAnimationInfo. Stopping resets the entity's EntityAnimationInfo through
 * ResetAnimationInfo. If the symbol, holder or action is missing, or the entry is not an
 * AbstractIntervalAction, start and stop return false.
 */
using BB.Features.Reels.Systems;
using Monosyne.Actions.Interval;
using Monosyne.Entities;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    /// <summary>
    /// An immutable parameter object whose name must match a key in the symbol's
    /// ActionsHolder.Actions for a start or stop to succeed.
    /// </summary>
    public class AnimationParams : IAnimationParams
    {
        public AnimationParams(string animationName)
        {
            AnimationName = animationName;
        }

        public string AnimationName { get; }
    }
    
    public class AnimationSystem : AbstractAnimationSystem<AnimationParams>
    {
        private readonly SymbolModel _symbolModel;

        public AnimationSystem(Engine engine, SymbolModel symbolModel) : base(engine)
        {
            _symbolModel = symbolModel;
        }

        public override float GetAnimationDuration(Entity entity, AnimationParams parameters)
        {
            // The draw index component links the entity to a symbol node; a missing symbol gives a
            // duration of zero rather than an error.
            var drawIndex = entity.Get<int>(DrawIndex);
            var symbol = GetSceneSymbol(drawIndex);
            if (symbol == null)
            {
                return 0;
            }

            return GetActionDuration(symbol.ActionsHolder, parameters.AnimationName);
        }

        public override bool StartAnimation(Entity entity, AnimationParams parameters)
        {
            var drawIndex = entity.Get<int>(DrawIndex);
            var symbol = GetSceneSymbol(drawIndex);
            if (symbol == null)
            {
                return false;
            }

            var actionsHolder = symbol.ActionsHolder;
            // Three checks must all pass: a holder exists, it has an entry under the animation
            // name, and that entry is an AbstractIntervalAction. Otherwise nothing is started.
            if (actionsHolder == null || !actionsHolder.Actions.TryGetValue(parameters.AnimationName, out var intervalAction) || !(intervalAction is AbstractIntervalAction action))
            {
                return false;
            }

            SetAnimationInfo(entity, action);
            return true;
        }

        public override void StopAllAnimations(AnimationParams parameters)
        {
            // Resets every tracked entity whose action is still running, whatever name the
            // parameters carry; finished or empty entries are left alone.
            foreach (var entity in ProcessAnimationEntities.Array)
            {
                var info = entity.Get<EntityAnimationInfo>(ProcessAnimationIndex);
                if (info.Action != null && !info.Action.IsDone)
                {
                    ResetAnimationInfo(info);
                }
            }
        }

        public override bool StopAnimation(Entity entity, AnimationParams parameters)
        {
            var drawIndex = entity.Get<int>(DrawIndex);
            var symbol = GetSceneSymbol(drawIndex);
            if (symbol == null)
            {
                return false;
            }

            var actionsHolder = symbol.ActionsHolder;
            if (actionsHolder == null || !actionsHolder.Actions.TryGetValue(parameters.AnimationName, out var intervalAction) || !(intervalAction is AbstractIntervalAction action))
            {
                return false;
            }

            var animationInfo = entity.Get<EntityAnimationInfo>(ProcessAnimationIndex);
            // Stops only when the entity's current action is the same instance as the named one,
            // so stopping one animation does not cancel a different one on the same symbol.
            if (animationInfo.Action == null || animationInfo.Action != action)
            {
                return false;
            }

            ResetAnimationInfo(animationInfo);
            return true;
        }

        private SymbolNode GetSceneSymbol(int drawIndex)
        {
            return _symbolModel.GetSymbol(drawIndex);
        }
    }
}
