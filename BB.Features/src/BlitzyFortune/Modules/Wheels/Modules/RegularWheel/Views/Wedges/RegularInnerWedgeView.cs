/*
 * Inner wedge of the regular wheel that reuses RegularOuterWedgeView and, through it,
 * WedgeWithRewardIconViewBase; it differs only in switching text_states to 'regular' once the
 * outer wedge's setup has run.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Wedges
{
    using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;

    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    internal interface IRegularInnerWedgeView : IWedgeWithRewardIconView
    {
    }

    internal class RegularInnerWedgeView : RegularOuterWedgeView, IRegularInnerWedgeView
    {
        public RegularInnerWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Looked up and set once; the holder is not stored, so nothing here reapplies the
            // state later.
            rootNode.FindByIdAndVerify<IControlComponentHolder>("text_states").ToState("regular");
        }
    }
}
