/*
 * A retention progress view that hosts child progress bars and a rescue view. It has setters that
 * act at once for progress and for the hidden states of the additional part and the initial water
 * area. Its getters return show, hide, progress, water, pipe and fallback sound animations as
 * actions.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views
{
    internal interface IRetentionProgressView : IContentView
    {
        void AddChildProgressBar(
            IContentView progressBar);

        void SetProgressRescueView(
            IContentView progressRescue);

        void SetAdditionalPartToHiddenState();

        void SetProgress(
            float progress);

        void SetInitialWaterAreaToHiddenState();

        AbstractAction GetHideAdditionalPartAnimation();

        /// <summary>
        /// The same shape as IRetentionProgressElementView.GetProgressAnimation; startPosition is
        /// optional, with null meaning no explicit start point is given.
        /// </summary>
        AbstractAction GetProgressAnimation(
            float position,
            int durationMs,
            float? startPosition = null);

        AbstractAction GetInitWaterAreaAnimation();

        AbstractAction GetHideAnimation();

        AbstractAction GetShowAnimation();

        AbstractAction GetPlayFallbackSoundAction();

        AbstractAction GetWaterFlowsFromPipeAnimation();
    }
}
