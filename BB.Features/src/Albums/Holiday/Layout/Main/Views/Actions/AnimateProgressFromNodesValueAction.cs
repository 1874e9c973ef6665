/*
 * Animates a row of control holders as a progress bar. The base interval action interpolates an
 * integer between two holder indices over a duration. After each update, every holder crossed
 * since the previous update is switched to one given state.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Actions.Interval;
using System;
using System.Collections.Generic;

namespace BB.Features.Albums.Holiday.Layout.Main.Views.Actions
{
    internal class AnimateProgressFromNodesValueAction : InterpolateIntervalAction<int>
    {
        private readonly IReadOnlyList<IControlComponentHolder> _holders;
        private readonly string _stateToTurnOn;
        private int _lastValue;
        
        public AnimateProgressFromNodesValueAction(IReadOnlyList<IControlComponentHolder> holders,
            string stateToTurnOn,
            double startProgress,
            double endProgress,
            int duration, 
            Func<int, int, float, int> interpolateFunction)
        {
            _holders = holders;
            _stateToTurnOn = stateToTurnOn;
            // Progress fractions become holder counts by truncation: with 10 holders, 0.35 gives 3
            // and 1.0 gives 10.
            StartValue = (int)(_holders.Count * startProgress);
            EndValue = (int)(_holders.Count * endProgress);
            _lastValue = StartValue;
            DurationInMilliseconds = duration;
            InterpolateFunction = interpolateFunction;
        }
        
        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var answer = base.Update(elapsedtime, lastupdatetime);

            if (_lastValue != Value)
            {
                // Covers the half-open range between the old and new value in either direction. A
                // jump of several indices in one frame still reaches each holder in between.
                var minValue = Math.Min(_lastValue, Value);
                var maxValue = Math.Max(_lastValue, Value);
                for (var i = minValue; i < maxValue; i++)
                {
                    _holders[i].ToState(_stateToTurnOn);
                }
                _lastValue = Value;
            }

            return answer;
        }
    }
}
