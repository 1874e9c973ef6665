/*
 * The live FTUE state for the current user: segment, steps context, uncompleted tutorial steps and
 * enabled switchable features. The constructor and Update share Setup, so both paths derive
 * IsFtueUser the same way. Only Update raises InfoUpdated; constructing the model raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Ftue.Infrastructure;
using BB.Utils;

namespace BB.Features.Ftue.Models
{
    public class FtueInfoModel
    {
        /// <summary>
        /// Starts with an empty handler, so Update can invoke it without a null check even when
        /// nobody subscribes.
        /// </summary>
        public event Action InfoUpdated = () => { };

        public bool IsFtueUser { get; private set; }
        public FtueSegment Segment { get; private set; }
        public FtueStepsContext StepsContext { get; private set; }

        IReadOnlyList<FtueTutorialStep> _uncompletedSteps;
        FtueSwitchableFeature _enabledFeatures;

        public FtueInfoModel(
            FtueSegment segment,
            FtueStepsContext stepsContext,
            IReadOnlyList<FtueTutorialStep> uncompletedSteps,
            FtueSwitchableFeature enabledFeatures)
        { 
            Setup(segment, stepsContext, uncompletedSteps, enabledFeatures);
        }
        
        public bool IsStepAvailable(FtueTutorialStep step)
        {
            return _uncompletedSteps.Contains(step);
        }

        /// <summary>
        /// Returns false for an empty argument list. Otherwise it returns true as soon as one
        /// listed step is still uncompleted.
        /// </summary>
        public bool IsAnyStepAvailable(params FtueTutorialStep[] steps)
        {
            return steps.Any(IsStepAvailable);
        }

        public bool IsFeatureEnabled(FtueSwitchableFeature feature)
        {
            // HasFlag returns true for None, because every value contains the zero flag.
            return _enabledFeatures.HasFlag(feature);
        }

        public void Update(
            FtueSegment segment,
            FtueStepsContext stepsContext,
            IReadOnlyList<FtueTutorialStep> uncompletedSteps,
            FtueSwitchableFeature enabledFeatures)
        {
            Setup(segment, stepsContext, uncompletedSteps, enabledFeatures);
            
            InfoUpdated();
        }

        void Setup(
            FtueSegment segment,
            FtueStepsContext stepsContext,
            IReadOnlyList<FtueTutorialStep> uncompletedSteps,
            FtueSwitchableFeature enabledFeatures)
        {
            // A user counts as FTUE while any step is still uncompleted or any feature flag is
            // set. For example, an empty step list with DailyBonusAutoOpen enabled still gives
            // true.
            IsFtueUser = !uncompletedSteps.IsNullOrEmpty() || enabledFeatures != FtueSwitchableFeature.None;
            Segment = segment;
            StepsContext = stepsContext;
            _uncompletedSteps = uncompletedSteps;
            _enabledFeatures = enabledFeatures;
        }
    }
}
