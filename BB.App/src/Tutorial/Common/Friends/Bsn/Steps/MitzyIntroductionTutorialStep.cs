/*
 * Shows the same friends tooltip as its base step, but writes the supplied username into the
 * tooltip's "user_name" text node.
 */
using BB.MonosyneExt;
using System;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Views;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Bsn.Steps
{
    internal class MitzyIntroductionTutorialStep : ShowFriendsTooltipTutorialStep
    {
        private readonly string _username;

        public MitzyIntroductionTutorialStep(int stepIndex, Func<int, string> tooltipNameFactory, string username) : base(stepIndex, tooltipNameFactory)
        {
            _username = username;
        }

        /// <summary>
        /// The base creates and adds the tooltip, and the text is set before the tooltip is
        /// returned. The disposable is passed through unchanged, so cleanup matches the base.
        /// </summary>
        protected override (ITutorialTooltip, IDisposable) CreateAndAddTooltip(int index, Func<Vector2D> positionSource, IMapFriendsTutorialStepsContext context)
        {
            var (tooltip, disposable) = base.CreateAndAddTooltip(index, positionSource, context);
            tooltip.Content.FindById<AbstractTextRendererNode>("user_name").SetText(_username);
            return (tooltip, disposable);
        }
    }
}
