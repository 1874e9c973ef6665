/*
 * Locates the page nodes inside its root whose ids follow the indexed pattern "page_{0}" and
 * exposes them as Pages for building page views.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using PackageAttributes;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    class PiggyInfoPageContainer : UiControl, IPiggyInfoPageContainer
    {
        public IEnumerable<ControlNode> Pages { get; }

        public PiggyInfoPageContainer(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            Pages = rootNode.FindByIndexFormat<ControlNode>("page_{0}");
        }
    }
}
