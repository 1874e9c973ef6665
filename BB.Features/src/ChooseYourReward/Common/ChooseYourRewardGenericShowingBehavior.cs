/*
 * Showing behavior for the choose-your-reward popup. It shows inner, lazily started and tweened,
 * and hides by moving up. An optional async function given at construction runs as an extra part
 * of the show.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.UI.ShowingBehavior;
using Monosyne.Scene.V3;

namespace BB.Features.ChooseYourReward.Common
{
    internal class ChooseYourRewardGenericShowingBehavior : GenericShowingBehavior
    {
        private readonly Func<Task> _showingFunc;

        public ChooseYourRewardGenericShowingBehavior(Func<Task> showingFunc = null)
        {
            _showingFunc = showingFunc;
            ShowOptions = ShowingBehaviorOptions.Inner | ShowingBehaviorOptions.LazyStart | ShowingBehaviorOptions.TweenTime;
            HideOptions = ShowingBehaviorOptions.MovingUp;
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if (_showingFunc != null)
            {
                // Only the middle delegate does work and the other two are no-ops. The part is
                // added before the base build, so it comes ahead of whatever the base adds.
                var partBehavior = new PartBehavior(view, () => { }, _showingFunc, () => { });
                builder.AddPart(partBehavior);
            }
            base.OnBuildShow(builder, view, child);
        }
    }
}
