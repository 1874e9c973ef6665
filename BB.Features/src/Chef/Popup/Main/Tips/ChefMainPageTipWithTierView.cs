/*
 * Tier progress tip that also shows the next tier's art through the "tier" state holder and prints
 * the animated percent as text next to the bar.
 */
using System;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal class ChefMainPageTipWithTierView : ChefMainPageTipView
    {
        private readonly IControlComponentHolder _tierStates;
        private readonly AbstractTextRendererNode _progressText;

        public ChefMainPageTipWithTierView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Plain FindById is used here, unlike the base class, so these lookups are not
            // verified when the view is built.
            _tierStates = rootNode.FindById<IControlComponentHolder>("tier");
            _progressText = rootNode.FindById<AbstractTextRendererNode>("tf_percent");
        }

        public ChefMainPageTipWithTierView WithTierId(int nextTierId)
        {
            _tierStates.ToState($"type_{nextTierId}");
            return this;
        }

        /// <summary>
        /// Rounds up for display, so during the tween a value of 42.3 shows as "43", and the text
        /// reaches the target exactly when the bar does.
        /// </summary>
        protected override void SetProgressValue(float progress)
        {
            base.SetProgressValue(progress);
            _progressText.SetText(Math.Ceiling(progress).ToString());
        }
    }
}
