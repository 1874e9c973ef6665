/*
 * Drives the holiday album's star progress display. The stars are collected once from the scene by
 * consecutive ids, then either set directly or animated. The animated path runs the star action
 * and a percent label counter in parallel on the root's frame pulse and returns a task for the
 * combined run. The static path finishes synchronously and returns a completed task.
 */
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Holiday.Layout.Main.Views.Actions;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading.Tasks;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.Components;
using Monosyne.Utils;
using MsStateUtils = BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Albums.Holiday.Layout.Main.Views.Components
{
    internal class HolidayAlbumProgressComponent : AlbumProgressComponentBase
    {
        private readonly IReadOnlyList<IControlComponentHolder> _progressHolders;

        public HolidayAlbumProgressComponent(ContainerNode root) : base(root)
        {
            _progressHolders = GetProgressHolders();
        }

        protected override Task SetAnimatedProgressAsync(double startValue, double endValue, int startPercent, int endPercent, int duration)
        {
            // Rising progress lights the stars it crosses with "win", and falling progress returns
            // them to "default". The action applies one state to every star it passes, so the
            // state follows the direction.
            var state = endValue > startValue ? "win" : "default";
            var progressAction = new AnimateProgressFromNodesValueAction(_progressHolders,
                                                                         state,
                                                                         startValue,
                                                                         endValue,
                                                                         duration,
                                                                         MathHelper.LinearIntInterpolationDelegate);

            var progressLabelAction = new AnimateTextLabelIntValueAction(PercentTextNode,
                                                                     startPercent,
                                                                     endPercent,
                                                                     duration,
                                                                     MathHelper.LinearIntInterpolationDelegate,
                                                                     PercentFormat);
            // Both actions share the duration and the linear interpolation, so the lit stars and
            // the percent text stay in step.
            var composition = new Parallel(progressAction, progressLabelAction);
            return composition.StartActionAsync(Root.GetFramePulse());
        }

        /// <summary>
        /// As many stars as the animation lights for the value are set to "win", the rest to
        /// "default". The percent label shows the number.
        /// </summary>
        protected override Task SetStaticProgressAsync(double value, int percent)
        {
            // Truncated like the animated path: 12 stars at 0.5 gives 6, so indices 0 to 5 are set
            // to "win".
            var litCount = (int)(_progressHolders.Count * value);
            for (var i = 0; i < _progressHolders.Count; i++)
            {
                _progressHolders[i].ToState(i < litCount ? "win" : "default");
            }

            PercentTextNode.SetText(string.Format(PercentFormat, percent));
            return TaskUtils.CompletedTask;
        }

        private IReadOnlyList<IControlComponentHolder> GetProgressHolders()
        {
            var holders = new List<IControlComponentHolder>();
            var i = 0;

            IControlComponentHolder holder;
            // Ids are probed from star_light_0 upward, and the loop stops at the first id not
            // found. A gap in the numbering therefore ends the list, and any later stars are
            // ignored.
            while ((holder = Root.FindById<IControlComponentHolder>($"star_light_{i++}")) != null)
            {
                holders.Add(holder);
            }

            return holders;
        }
    }
}
