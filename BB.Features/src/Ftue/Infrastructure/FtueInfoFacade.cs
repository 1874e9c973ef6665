/*
 * Decides which first-time-user tutorial steps should run. It combines the FtueInfoModel, which
 * says whether the user is in the flow and which steps and features are offered, with the tutorial
 * facade's record of completed step ids. A step counts as available only when the user is an FTUE
 * user, the model offers it, and the matching tutorial ids are not yet completed. CompleteStep
 * writes completion for just the two scripted-round steps. The info-updated event and the segment,
 * context and skin properties are read straight from the model.
 */
using BB.Features.Ftue.Models;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using System;
using System.Linq;

namespace BB.Features.Ftue.Infrastructure
{
    internal class FtueInfoFacade : IFtueInfoFacade
    {
        private readonly ITutorialFacade _tutorialFacade;
        private readonly FtueInfoModel _infoModel;

        /// <summary>
        /// Handlers are attached directly to the model's event, so they are notified whenever the
        /// model reports an update.
        /// </summary>
        public event Action InfoUpdated
        {
            add => _infoModel.InfoUpdated += value;
            remove => _infoModel.InfoUpdated -= value;
        }

        public FtueInfoFacade(ITutorialFacade tutorialFacade, FtueInfoModel infoModel)
        {
            _tutorialFacade = tutorialFacade;
            _infoModel = infoModel;
        }

        public bool IsFtueUser => _infoModel.IsFtueUser;

        public FtueSegment Segment => _infoModel.Segment;

        public FtueStepsContext StepsContext => _infoModel.StepsContext;

        /// <summary>
        /// The skin is read from the scripted round section of the steps context.
        /// </summary>
        public FtueSkin Skin => StepsContext.ScriptedRound.Skin;

        #region FtueTutorialStep methods

        /// <summary>
        /// Only PreScriptedRound and ScriptedRound map to tutorial ids, the started and finished
        /// Catalina room ids. Every other step throws NotImplementedException.
        /// </summary>
        public void CompleteStep(FtueTutorialStep step)
        {
            switch (step)
            {
                case FtueTutorialStep.PreScriptedRound:
                    _tutorialFacade.CompleteStep(TutorialStepId.FtueCatalinaRoomTutorialStarted);
                    break;
                case FtueTutorialStep.ScriptedRound:
                    _tutorialFacade.CompleteStep(TutorialStepId.FtueCatalinaRoomTutorialFinished);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Checks availability before completing. For example, ScriptedRound whose finished id is
        /// already completed returns false without writing anything. Note that an available step
        /// other than the two mapped ones still reaches CompleteStep and throws.
        /// </summary>
        public bool TryCompleteStep(FtueTutorialStep step)
        {
            if (IsStepAvailable(step))
            {
                CompleteStep(step);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if at least one of the given steps is available, and false for an empty
        /// list.
        /// </summary>
        public bool IsAnyStepAvailable(params FtueTutorialStep[] steps)
        {
            return steps.Any(IsStepAvailable);
        }

        public bool IsStepAvailable(FtueTutorialStep step)
        {
            // Users outside the FTUE flow get false for every step, whatever the model says.
            if (!IsFtueUser)
            {
                return false;
            }

            switch (step)
            {
                case FtueTutorialStep.PreScriptedRound:
                    return _infoModel.IsStepAvailable(FtueTutorialStep.PreScriptedRound) &&
                        !_tutorialFacade.IsStepCompleted(TutorialStepId.FtueCatalinaRoomTutorialStarted);
                case FtueTutorialStep.ScriptedRound:
                    return _infoModel.IsStepAvailable(FtueTutorialStep.ScriptedRound) &&
                        !_tutorialFacade.IsStepCompleted(TutorialStepId.FtueCatalinaRoomTutorialFinished);
                // The lobby step stays available until the tutorial facade's AreStepsCompleted
                // reports the welcome and daily bonus ids as completed.
                case FtueTutorialStep.Lobby:
                    return _infoModel.IsStepAvailable(FtueTutorialStep.Lobby) &&
                        !_tutorialFacade.AreStepsCompleted(
                            TutorialStepId.FtueLobbyWelcome,
                            TutorialStepId.FtueLobbyDailyBonus);
                case FtueTutorialStep.Bcs:
                    return _infoModel.IsStepAvailable(FtueTutorialStep.Bcs) &&
                        !_tutorialFacade.AreStepsCompleted(
                            TutorialStepId.FtueBcsChooseCardsStep,
                            TutorialStepId.FtueBcsRoundAboutToStartStep);
                // The three power-up widget triggers share one answer. If the model offers any of
                // them and the sun and finger ids are not completed, asking about any one of the
                // three returns true, even if only a different trigger is offered.
                case FtueTutorialStep.PowerupWidgetByLevel:
                case FtueTutorialStep.PowerupWidgetBySingleDaub:
                case FtueTutorialStep.PowerupWidgetByDoubleDaub:
                    return _infoModel.IsAnyStepAvailable(
                        FtueTutorialStep.PowerupWidgetByLevel,
                        FtueTutorialStep.PowerupWidgetBySingleDaub,
                        FtueTutorialStep.PowerupWidgetByDoubleDaub) &&
                        !_tutorialFacade.AreStepsCompleted(
                            TutorialStepId.FtuePowerupWidgetSun,
                            TutorialStepId.FtuePowerupWidgetFinger);
                case FtueTutorialStep.Store:
                    return _infoModel.IsStepAvailable(FtueTutorialStep.Store) &&
                        !_tutorialFacade.IsStepCompleted(TutorialStepId.FtueStorePowerupTutorial);
                // The lobby power-up widget is blocked as soon as any of the lobby widget, sun or
                // finger ids is completed. Finishing the in-round widget tutorial therefore also
                // suppresses the lobby version.
                case FtueTutorialStep.LobbyPowerupWidget:
                    return _infoModel.IsStepAvailable(FtueTutorialStep.LobbyPowerupWidget) &&
                        !_tutorialFacade.IsAnyStepCompleted(
                            TutorialStepId.FtueLobbyPowerupWidget,
                            TutorialStepId.FtuePowerupWidgetSun,
                            TutorialStepId.FtuePowerupWidgetFinger);
                // No tutorial id is checked here, so this step stays available for as long as the
                // model offers it.
                case FtueTutorialStep.FingerOnFirstMilestoneCities:
                    return _infoModel.IsStepAvailable(FtueTutorialStep.FingerOnFirstMilestoneCities);
                default:
                    // Enum values not listed above throw instead of returning false.
                    throw new ArgumentOutOfRangeException(nameof(step), step, null);
            }
        }

        #endregion

        #region FtueTutorialSubStep methods

        public bool IsSubStepAvailable(FtueTutorialSubStep step)
        {
            if (!IsFtueUser)
            {
                return false;
            }

            switch (step)
            {
                // Checked against the Lobby step in the model and only the daily bonus id, so it
                // can stay available after the welcome id has been completed.
                case FtueTutorialSubStep.LobbyDailyBonus:
                    return _infoModel.IsStepAvailable(FtueTutorialStep.Lobby) &&
                        !_tutorialFacade.IsStepCompleted(TutorialStepId.FtueLobbyDailyBonus);
                // Offered when any power-up widget trigger is in the model and the lobby widget
                // step is not. No completion id is checked for the sun.
                case FtueTutorialSubStep.PowerupWidgetSun:
                    return _infoModel.IsAnyStepAvailable(
                        FtueTutorialStep.PowerupWidgetByLevel,
                        FtueTutorialStep.PowerupWidgetBySingleDaub,
                        FtueTutorialStep.PowerupWidgetByDoubleDaub) &&
                        !_infoModel.IsStepAvailable(FtueTutorialStep.LobbyPowerupWidget);
                // Has the same conditions as the sun, plus the finger id must not be completed
                // yet.
                case FtueTutorialSubStep.PowerupWidgetFinger:
                    return _infoModel.IsAnyStepAvailable(
                        FtueTutorialStep.PowerupWidgetByLevel,
                        FtueTutorialStep.PowerupWidgetBySingleDaub,
                        FtueTutorialStep.PowerupWidgetByDoubleDaub) &&
                        !_infoModel.IsStepAvailable(FtueTutorialStep.LobbyPowerupWidget) &&
                        !_tutorialFacade.IsStepCompleted(TutorialStepId.FtuePowerupWidgetFinger);
                default:
                    throw new ArgumentOutOfRangeException(nameof(step), step, null);
            }
        }

        #endregion

        /// <summary>
        /// Passed straight to the model and not gated by IsFtueUser, unlike the step checks.
        /// </summary>
        public bool IsFeatureEnabled(FtueSwitchableFeature feature)
        {
            return _infoModel.IsFeatureEnabled(feature);
        }
    }
}
