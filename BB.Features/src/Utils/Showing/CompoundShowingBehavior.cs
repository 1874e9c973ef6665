/*
 * Adds one extra part per description when the show or hide sequence is built, before the base
 * class adds its own parts. Each part wraps the description's animation for the child view between
 * two empty callbacks. Show and hide use separate lists, so the two directions can animate
 * different things.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using Monosyne.Scene.V3;

namespace BB.Features.Utils.Showing
{
    public class CompoundShowingBehavior : GenericShowingBehavior
    {
        /// <summary>
        /// Both lists are stored as passed, not copied, so caller changes appear in the next build;
        /// a null list makes that build throw in the foreach.
        /// </summary>
        private readonly IList<PartDescription> _showPartDescriptions;
        private readonly IList<PartDescription> _hidePartDescriptions;

        public CompoundShowingBehavior(IList<PartDescription> showPartDescriptions, IList<PartDescription> hidePartDescriptions)
        {
            _showPartDescriptions = showPartDescriptions;
            _hidePartDescriptions = hidePartDescriptions;
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            foreach (var pairHideNodes in _hidePartDescriptions)
            {
                // The lambda captures the loop variable, which C# gives a fresh copy per
                // iteration, so each part runs its own description against the same child.
                var partBehavior = new PartBehavior(view, () => { }, () => pairHideNodes.AnimateFunc(child), () => { });
                builder.AddPart(partBehavior);
            }

            base.OnBuildHide(builder, view, child);
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            foreach (var pairShowNodes in _showPartDescriptions)
            {
                var partBehavior = new PartBehavior(view, () => { }, () => pairShowNodes.AnimateFunc(child), () => { });

                builder.AddPart(partBehavior);
            }

            base.OnBuildShow(builder, view, child);
        }
    }
}
