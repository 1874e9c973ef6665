/*
 * Main meta challenge popup. It raises rules, close and spend clicks, exposes its win panel,
 * dashboard, timer and per-stage components, and yields a Unit result. Balance and progress come
 * from DTOs. Stage changes, picks, rounds, prizes and the round's finish each have an awaited
 * animation.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.MetaChallenge.Common.Communication.Dto;
using BB.Features.MetaChallenge.Common.Views.Components;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.MetaChallenge.Common.Views
{
    internal interface IMetaChallengePopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action RulesClicked;
        event Action CloseClicked;
        event Action SpendClicked;
        
        IMetaChallengeWinPanelComponent WinPanelComponent { get; }
        
        IMetaChallengeDashboardComponent DashboardComponent { get; }
        
        IDashboardTimerComponent DashboardTimerComponent { get; }
        
        IMetaChallengeStageComponent[] StageComponents { get; }

        void SetBalance(MetaChallengeBalanceDto balance);

        void SetStageProgress(MetaChallengeProgressDto progress);

        /// <summary>
        /// Unlike SetStageProgress, this awaits an animated change built from the same progress
        /// DTO.
        /// </summary>
        Task SetAnimatedProgressAsync(MetaChallengeProgressDto progress);

        void SetStageMainRewards(MetaChallengeProgressDto progress);
        
        /// <summary>
        /// The spend button is toggled on its own, apart from hiding buttons or disabling all
        /// controls.
        /// </summary>
        void SetSpendButtonActive(bool active);

        /// <summary>
        /// Completing a stage has separate show and hide steps, each awaited and given the stage
        /// index.
        /// </summary>
        Task CompleteStageShowAsync(int stageIndex);

        Task CompleteStageHideAsync(int stageIndex);

        Task PlayChangeStageAnimationAsync(int stageIndex);

        Task PlayPickAnimationAsync();
        
        Task PlayRoundUpdateAnimationAsync();

        /// <summary>
        /// Prize updates are animated from an array of stage DTOs.
        /// </summary>
        Task PlayPrizesUpdateAnimationAsync(MetaChallengeStageDto[] stages);
        
        Task PlayFinishRoundAnimationAsync();

        Task ShowAnimationAsync();

        Task HideAnimationAsync();

        /// <summary>
        /// Background sound is started and stopped by separate calls.
        /// </summary>
        void PlayBackgroundSound();

        void StopBackgroundSound();

        void HideButtons();

        void ShowButtons();

        void SetControlsDisabled(bool disabled);
    }
}
