/*
 * Base for systems that play timed actions on entities carrying an EntityAnimationInfo. Subclasses
 * start their actions and record them with SetAnimationInfo. Each Update adds the frame's elapsed
 * milliseconds to every running record until it reaches ScaledDuration. The update after that
 * calls ProcessEndedAction, whose default clears the action. The set of tracked entities comes
 * from the engine's ProcessAnimation filter, taken once in the constructor.
 */
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Entities;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Reels.Systems
{
    public abstract class AbstractAnimationSystem<TParams> : AbstractSystem where TParams : IAnimationParams
    {
        protected readonly Index DrawIndex;
        protected readonly Index ReelIndex;
        protected readonly Index ProcessAnimationIndex;

        protected readonly IArrayHolder<Entity> ProcessAnimationEntities;

        protected AbstractAnimationSystem(Engine engine)
            :base(engine)
        {
            DrawIndex = engine.GetComponentIndex(ComponentNames.DrawableIndex);
            ReelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
            ProcessAnimationIndex = engine.GetComponentIndex(ComponentNames.ProcessAnimation);

            var processfilter = engine.GetFilterByIndex(ProcessAnimationIndex);
            ProcessAnimationEntities = engine.GetEntities(processfilter);
        }
        public abstract float GetAnimationDuration(Entity entity, TParams parameters);

        public abstract bool StartAnimation(Entity entity, TParams parameters);

        public abstract bool StopAnimation(Entity entity, TParams parameters);

        public abstract void StopAllAnimations(TParams parameters);

        /// <summary>
        /// Returns 0 when the node is null, when it has no action with that name, or when the
        /// action is not an interval action.
        /// </summary>
        protected float GetActionDuration(ControlNode node, string name)
        {
            AbstractAction action;
            if (node != null && node.Actions.TryGetValue(name, out action))
            {
                var intervalAction = action as AbstractIntervalAction;
                if (intervalAction != null)
                {
                    return intervalAction.DurationInMilliseconds;
                }
            }
            return 0;
        }

        protected void SetAnimationInfo(Entity entity, AbstractIntervalAction action, float timeScale)
        {
            var animInfo = entity.Get<EntityAnimationInfo>(ProcessAnimationIndex);
            animInfo.Action = action;
            animInfo.LastUpdateTime = 0;
            animInfo.TimeScale = timeScale;
            // A time scale above 1 shortens the wait. For example, a 1000 ms action at scale 2 is
            // treated as finished after 500 ms.
            animInfo.ScaledDuration = animInfo.Action.DurationInMilliseconds / timeScale;
        }

        /// <summary>
        /// The form BB.Bingo's slots mini game reels call: the action runs at its own speed (scale 1).
        /// </summary>
        protected void SetAnimationInfo(Entity entity, AbstractIntervalAction action) => SetAnimationInfo(entity, action, 1);

        /// <summary>
        /// Leaves Action and ScaledDuration as they were, so a record that still holds an action
        /// keeps being tracked.
        /// </summary>
        protected void ResetAnimationInfo(EntityAnimationInfo info)
        {
            info.LastUpdateTime = 0;
            info.TimeScale = 1;
        }

        public override void Update(GameTime time)
        {
            //Анимации
            var entities = ProcessAnimationEntities.Array;
            var delta = time.ElapsedTime.Milliseconds;

            foreach (var entity in entities)
            {
                var info = entity.Get<EntityAnimationInfo>(ProcessAnimationIndex);
                if (info.Action != null)
                {
                    // The end is detected one update late. With ScaledDuration 500 and 16 ms
                    // frames, the 32nd update brings the time to 512, and only the 33rd calls
                    // ProcessEndedAction.
                    if (info.LastUpdateTime < info.ScaledDuration)
                    {
                        info.LastUpdateTime += delta;
                    }
                    else
                    {
                        ProcessEndedAction(entity, info);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing Action stops Update from touching this record again until a new action is set.
        /// </summary>
        protected virtual void ProcessEndedAction(Entity entity, EntityAnimationInfo info)
        {
            info.Action = null;
        }
    }
}
