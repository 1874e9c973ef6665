/*
 * The compact pre-round progress widget. It has a tier-state background, a filling progress bar, a
 * track along which tool and character views are placed, and a rewards component. Its expand
 * button is re-raised as ButtonClicked, which the controller uses to open the maximized popup. The
 * track length is the X distance from "ms_ph_start" to "ms_ph_finish". A progress fraction
 * multiplied by that length gives a position relative to the start placeholder, which becomes the
 * parent of every placed view.
 */
using System;
using BB.Assets;
using JetBrains.Annotations;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundMinimizedProgressWidgetView : ContentView,
        IObstacleTrailPreRoundMinimizedProgressWidgetView
    {
        [NotNull] private readonly IControlComponentHolder _levelStates;
        [NotNull] private readonly ProgressBarNode _progressBar;
        [NotNull] private readonly ContainerNode _toolsPlaceholder;
        /// <summary>
        /// Measured once from the two placeholders' X positions; for example, start X 20 and finish
        /// X 520 give 500.
        /// </summary>
        private readonly float _progressBarLength;

        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event Action ButtonClicked = () => { };

        public ObstacleTrailPreRoundMinimizedProgressWidgetView([NotNull] ContainerNode content,
            [NotNull] IHierarchicContentManager contentManager) : base(content, contentManager)
        {
            _levelStates = content.FindByIdAndVerify<IControlComponentHolder>("bg_tiers");
            _progressBar = content.FindByIdAndVerify<ProgressBarNode>("progress_filling");
            _toolsPlaceholder = content.FindByIdAndVerify<ContainerNode>("ms_ph_start");
            var progressFinishing = content.FindByIdAndVerify<AbstractNode>("ms_ph_finish");
            _progressBarLength = progressFinishing.TransformModel.Position.X -
                                 _toolsPlaceholder.TransformModel.Position.X;
            RewardsComponent = content.FindAndWrapWithRewardsComponent("rewards_states");

            var expandButton = content.FindByIdAndVerify<AbstractButtonNode>("unwrap_btn");
            // The button's click is forwarded through ButtonClicked, so subscribers never touch
            // the button node itself.
            expandButton.Clicked += () => ButtonClicked();
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetToolForObstacle(float progress, IObstacleTrailPreRoundProgressMinimizedToolView toolView)
        {
            // Progress 0.3 on a 500-long track puts the tool at X 150 inside the start
            // placeholder, since AddChild makes the placeholder its parent.
            toolView.SetPosition(progress * _progressBarLength);
            _toolsPlaceholder.AddChild(toolView);
        }

        public void SetCharacterView(float progress, IObstacleTrailPreRoundProgressMinimizedCharacterView characterView)
        {
            // The character uses the same track and parent as the tools, so both share one
            // coordinate space.
            characterView.SetPosition(progress * _progressBarLength);
            _toolsPlaceholder.AddChild(characterView);
        }

        public void SetLevel(int number)
        {
            // Number 3 selects background state "tier_3"; no range check is made here.
            _levelStates.ToState($"tier_{number}");
        }

        public void SetProgress(float progress)
        {
            _progressBar.Numeric.Value = progress;
        }
    }
}
