/*
 * Drives the cat node through two state holders: "cat" places it on a stage and "cat_control"
 * plays its animations. The methods return actions so callers can put cat moves into larger
 * sequences. SetStage jumps with no animation, and MoveToNextStage animates the change.
 */
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.MetaChallenge.Common.Views
{
    internal class MetaChallengeCatComponent : IMetaChallengeCatComponent
    {
        private const string StageStateFormat = "stage_{0}";
        private const string StaticState = "static";
        private const string PourState = "pour";
        private const string HideState = "hide";
        private const string ShowState = "show";
        
        private readonly IControlComponentHolder _catStageStates;
        private readonly IControlComponentHolder _catStates;

        public MetaChallengeCatComponent(AbstractNode cat)
        {
            _catStates = cat.FindById<IControlComponentHolder>("cat_control");
            _catStageStates = cat.FindById<IControlComponentHolder>("cat");
        }

        public AbstractAction Raise()
        {
            // The wait is half the pour state's duration. For a pour of 1.2, the sequence switches
            // to pour and waits 0.6, so the caller's next action starts mid-pour.
            var pourStateTime = _catStates.FindStateDuration(PourState) / 2f;
            return new Sequence(
                new FuncIntervalAction(() =>
                {
                    _catStates.ToState(PourState); 
                }), new EmptyIntervalAction(pourStateTime));
        }

        public void SetStage(int index)
        {
            // Index 3 gives the state "stage_3". The animation holder is reset to static, so no
            // earlier animation carries over.
            _catStageStates.ToStateSafe(string.Format(StageStateFormat, index));
            _catStates.ToState(StaticState);
        }

        public AbstractAction MoveToNextStage(int nextStageIndex)
        {
            // When no "stage_N" state exists for the requested index, the cat stays where it is
            // and callers get an action that does nothing.
            if (!CanCatMoveNext(nextStageIndex))
            {
                return EmptyAction.Instance;
            }

            // The cat hides, changes stage while hidden, then shows again, so the jump between
            // stages is never visible.
            return new Sequence(
                _catStates.ChangeStateAndWait(HideState),
                new FuncIntervalAction(() => _catStageStates.ToStateSafe(string.Format(StageStateFormat, nextStageIndex))),
                _catStates.ChangeStateAndWait(ShowState));
        }

        private bool CanCatMoveNext(int nextStageIndex)
        {
            return _catStageStates.HasState(string.Format(StageStateFormat, nextStageIndex));
        }
    }
}
