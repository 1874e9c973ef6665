/*
 * Drives a title that switches among three state families on a component holder: no boosts, one
 * boost, or several. Each state name joins a prefix, picked from the active boost count, to the
 * suffix "static", "fade_in" or "fade_out". SetTitleState jumps straight to the static state.
 * GetChangeTitleActions builds an action sequence that moves from the current prefix to the new
 * one.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    [UsedImplicitly]
    internal class BoostsBalanceTitleComponent : IBoostsBalanceTitleComponent
    {
        private readonly IControlComponentHolder _titleStates;
        
        private string _currentTitleState;
        
        public BoostsBalanceTitleComponent(ContainerNode rootNode)
        {
            _titleStates = rootNode.FindById<IControlComponentHolder>("boosts_active_text_states").VerifyElementNotNull("boosts_active_text_states");
        }
        
        public void SetTitleState(int activeBoostsAmount)
        {
            _currentTitleState = GetTitleState(activeBoostsAmount);
            _titleStates.ToState(_currentTitleState + "static");
        }
        
        /// <summary>
        /// Returns a zero-length action when the prefix would not change. Otherwise it plays the
        /// old prefix's fade_in state, waits for that state's duration, then stores the new prefix
        /// and plays its fade_out state.
        /// </summary>
        public AbstractIntervalAction GetChangeTitleActions(int activeBoostsAmount)
        {
            var newState = GetTitleState(activeBoostsAmount);
            
            if (_currentTitleState == newState)
            {
                return new EmptyIntervalAction(0f);
            }
            
            return new SequenceInterval(
                new FuncIntervalAction(() => FadeIn(_currentTitleState)),
                new EmptyIntervalAction(_titleStates.FindStateDuration(_currentTitleState + "fade_in")),
                new FuncIntervalAction(() =>
                {
                    // The stored prefix changes only when the sequence runs, so until then further
                    // calls still compare against the old prefix.
                    _currentTitleState = GetTitleState(activeBoostsAmount);
                }),
                new FuncIntervalAction(() => FadeOut(_currentTitleState))
            );
        }

        private void FadeOut(string state)
        {
            _titleStates.ToState(state + "fade_out");
        }
 
        private void FadeIn(string state)
        {
            _titleStates.ToState(state + "fade_in");
        }
        
        /// <summary>
        /// Any count other than 0 or 1, negatives included, selects the plural prefix.
        /// </summary>
        private static string GetTitleState(int activeBoostsAmount)
        {
            return activeBoostsAmount switch
            {
                0 => "no_boosts_",
                1 => "boost_",
                _ => "boosts_"
            };
        }
    }
}
