/*
 * Plays and stops named symbol animations for reel entities. Each call reads the entity's reel and
 * drawable indexes, resolves the scene symbol through the symbol model, and looks up an interval
 * action by name in the symbol's ActionsHolder. The base class records the chosen action and time
 * scale on the entity. A KeepAnimation marker, added when the parameters ask to keep components,
 * makes ProcessEndedAction skip the base end handling. The stop methods clear the marker and the
 * recorded action unless the marker is set and the parameters again ask to keep.
 */
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine.Components;
using BB.MonosyneExt;
using Monosyne.Actions.Interval;
using Monosyne.Entities;
using Monosyne.Utils;

namespace BB.Slots.Common.Reels
{
  public class AnimationSystem : AbstractAnimationSystem<AnimationParams>
  {
    private const string KeepAnimationComponent = "KeepAnimation";

    private readonly Index _drawIndex;
    private readonly Index _reelIndex;
    private readonly Index _keepAnimationIndex;
    private readonly Index _processAnimationIndex;
    private readonly ISymbolModel _symbolModel;

    /// <summary>
    /// These are the entities that have the ProcessAnimation component; StopAllAnimations walks
    /// this array.
    /// </summary>
    private readonly IArrayHolder<Entity> _processAnimationEntities;

    public AnimationSystem(Engine engine, ISymbolModel symbolModel) : base(engine)
    {
      _symbolModel = symbolModel;

      _drawIndex = engine.GetComponentIndex(ComponentNames.DrawableIndex);
      _reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
      _keepAnimationIndex = engine.GetComponentIndex(KeepAnimationComponent);
      _processAnimationIndex = engine.GetComponentIndex(ComponentNames.ProcessAnimation);
      var filter = engine.GetFilterByIndex(_processAnimationIndex);
      _processAnimationEntities = engine.GetEntities(filter);
    }

    protected virtual SymbolNode GetSceneSymbol(int reelIndex, int drawIndex)
    {
      return _symbolModel.GetSymbol(new SymbolLookupInfo(reelIndex, drawIndex, drawIndex, true));
    }

    /// <summary>
    /// Returns 0 when no scene symbol sits at that reel and drawable position.
    /// </summary>
    public override float GetAnimationDuration(Entity entity, AnimationParams parameters)
    {
      var drawableIndex = entity.Get<int>(_drawIndex);
      var reelIndex = entity.Get<int>(_reelIndex);
      var sceneSymbol = GetSceneSymbol(reelIndex, drawableIndex);
      if (sceneSymbol == null)
      {
        return 0;
      }

      return GetActionDuration(sceneSymbol.ActionsHolder, parameters.AnimationName);
    }

    public override bool StartAnimation(Entity entity, AnimationParams parameters)
    {
      var drawableIndex = entity.Get<int>(_drawIndex);
      var reelIndex = entity.Get<int>(_reelIndex);
      var sceneSymbol = GetSceneSymbol(reelIndex, drawableIndex);
      if (sceneSymbol == null)
      {
        return false;
      }

      var controlNode = sceneSymbol.ActionsHolder;
      // Fails without side effects when the holder is missing, has no action of that name, or the
      // action is not an interval action.
      if ((controlNode == null) || !controlNode.Actions.TryGetValue(parameters.AnimationName, out var action) ||
          !(action is AbstractIntervalAction))
      {
        return false;
      }

      SetAnimationInfo(entity, (AbstractIntervalAction) action, parameters.TimeScale);

      // The marker is updated on every start, so a later start without KeepAnimComponents clears a
      // keep set earlier.
      if (parameters.KeepAnimComponents)
      {
        entity.AddComponent(KeepAnimationComponent, true);
      }
      else
      {
        entity.RemoveComponent(KeepAnimationComponent);
      }

      return true;
    }

    public override bool StopAnimation(Entity entity, AnimationParams parameters)
    {
      var drawableIndex = entity.Get<int>(_drawIndex);
      var reelIndex = entity.Get<int>(_reelIndex);
      var sceneSymbol = GetSceneSymbol(reelIndex, drawableIndex);
      if (sceneSymbol == null)
      {
        return false;
      }

      var controlNode = sceneSymbol.ActionsHolder;
      if ((controlNode == null) || !controlNode.Actions.TryGetValue(parameters.AnimationName, out var action) ||
          !(action is AbstractIntervalAction))
      {
        return false;
      }

      var intervalAction = (AbstractIntervalAction) action;
      var animInfo = entity.Get<EntityAnimationInfo>(_processAnimationIndex);
      // Stops only when the entity's recorded action is this same action. If the entity plays
      // another animation or none, nothing changes and false is returned.
      if ((animInfo.Action == null) || (animInfo.Action != (Monosyne.Actions.AbstractAction) intervalAction))
      {
        return false;
      }

      ResetAnimationInfo(animInfo);

      // The recorded action survives only if the marker is set and the parameters ask to keep. For
      // example, marker present but KeepAnimComponents false clears both.
      if (!entity.TryGetEntityIndex(_keepAnimationIndex, false) || (!parameters.KeepAnimComponents))
      {
        entity.RemoveComponent(KeepAnimationComponent);
        animInfo.Action = null;
      }

      return true;
    }

    public override void StopAllAnimations(AnimationParams parameters)
    {
      // Only KeepAnimComponents is read from the parameters here, so every listed entity is
      // affected whatever its animation name.
      var entities = _processAnimationEntities.Array;
      foreach (var entity in entities)
      {
        var animInfo = entity.Get<EntityAnimationInfo>(_processAnimationIndex);
        // Running actions get their last update time zeroed and their scale reset to 1; finished
        // ones keep their values.
        if ((animInfo.Action != null) && !animInfo.Action.IsDone)
        {
          animInfo.LastUpdateTime = 0f;
          animInfo.TimeScale = 1f;
        }

        if (!entity.TryGetEntityIndex(_keepAnimationIndex, false) || (!parameters.KeepAnimComponents))
        {
          entity.RemoveComponent(KeepAnimationComponent);
          animInfo.Action = null;
        }
      }
    }

    protected override void ProcessEndedAction(Entity entity, EntityAnimationInfo info)
    {
      // Entities marked to keep their animation skip the base handling of a finished action.
      if (!entity.TryGetEntityIndex(_keepAnimationIndex, false))
      {
        base.ProcessEndedAction(entity, info);
      }
    }
  }
}
