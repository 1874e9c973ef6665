/*
 * Base class for round summary partial views that lets the whole view change speed. SetTimeScale
 * writes the scale to the view's own frame pulse. It also writes it to the frame pulse of every
 * component holder found in the view's content.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal class RoundSummaryPartialViewBase : UiControl, IRoundSummaryPartialView
    {
        /// <summary>
        /// Fetched from Content on each access.
        /// </summary>
        protected IFramePulse FramePulse => Content.GetFramePulse();

        public RoundSummaryPartialViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public virtual void SetTimeScale(float timeScale)
        {
            FramePulse.TimeScale = timeScale;
            // Nested control component holders keep their own frame pulses, so each is set too;
            // otherwise they would keep running at the old speed.
            Content.FindByType<IControlComponentHolder>().ForEach(node => node.FramePulse.TimeScale = timeScale);
        }
    }
}
