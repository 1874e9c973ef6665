/*
 * Gives tutorial state (user flag, segment, steps context, skin), step completion and availability
 * checks, and an InfoUpdated event.
 */
using System;
using BB.Features.Ftue.Models;

namespace BB.Features.Ftue.Infrastructure {
    public interface IFtueInfoFacade {
        event Action InfoUpdated;
        bool IsFtueUser { get; }
        FtueSegment Segment { get; }
        FtueStepsContext StepsContext { get; }
        FtueSkin Skin { get; }
        void CompleteStep(FtueTutorialStep step);
        bool TryCompleteStep(FtueTutorialStep step);
        /// <summary>
        /// Enum aliases share values, so IsAnyStepAvailable(Intro, MapHelpBuildings) asks about
        /// ScriptedRound and Lobby.
        /// </summary>
        bool IsAnyStepAvailable(params FtueTutorialStep[] steps);
        bool IsStepAvailable(FtueTutorialStep step);
        bool IsSubStepAvailable(FtueTutorialSubStep step);
        bool IsFeatureEnabled(FtueSwitchableFeature feature);
    }
}
